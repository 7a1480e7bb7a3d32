using System.Collections.Generic;

/// <summary>
/// Spawns a Prism in a random lane once every 50 Critical Strikes after scaling. Example: a ratio
/// of 0.8 gives 40.
/// </summary>
public class CriticalLenseTalent : CriticalHitCountTalent
{
    /// <summary>
    /// How many enemies this talent must Critically Strike before proccing. Not affected by Critical Count Reduction.
    /// </summary>
    public override int BaseCriticalHitRequirement => 50;

    /// <summary>
    /// The name displayed of the talent in a human readable format, used for localisation.
    /// </summary>
    public override string ReferenceName => "Critical Lense";

    /// <summary>
    /// The description of the talent in a human readable format, used for localisation.
    /// </summary>
    public override string Description => "Critically Striking " + this.CriticalHitRequirement.ToString() + " enemies creates a " + this.GameplayElementsToDisplay()[0].Name + " in a random lane";
    
    /// <summary>
    /// A description displayed for what this talent does with Entropic Flame.
    /// </summary>
    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);
    /// <summary>
    /// Argument order must match the localized string: {0} is the scaled requirement, {1} is the
    /// element name.
    /// </summary>
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.CriticalHitRequirement, this.GameplayElementsToDisplay()[0].Name);

    /// <summary>
    /// Description, Enhancement and the localized text all read entry 0, so the Prism must stay
    /// first.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();

        gameplayElementsToDisplay.Add(new PrismGameplayElement());

        return gameplayElementsToDisplay;
    }

    /// <summary>
    /// The rarity of this talent. How commonly it appears in the world.
    /// </summary>
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override void ProcTalent()
    {
        base.ProcTalent();

        NinjaClass.SpawnPrismInRandomDirection();
    }
}
