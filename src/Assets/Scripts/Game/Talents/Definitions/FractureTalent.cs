/*
 * Makes prism attacks that die at the end of the night drop five experience at their position and
 * pulls the loot to the player at once. Equip both subscribes to the run's end-of-night attack
 * event and caches the LootManager that the handler needs.
 */
using System.Collections.Generic;

public class FractureTalent : Talent
{
    /// <summary>
    /// A reference to the loot manager.
    /// </summary>
    private LootManager lootManager;
     
    public override string ReferenceName => "Fracture";
    public override string Description => "When your " + this.GameplayElementsToDisplay()[0].PluralName + " break at the end of the Night, they drop experience gems";

    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override bool RequiresClassLevelUnlock => true;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].PluralName);

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();

        gameplayElementsToDisplay.Add(new PrismGameplayElement());

        return gameplayElementsToDisplay;
    }

    public override void Equip()
    {
        // Only attacks reported by OnAttackDiedAtEndOfNight reach the handler, not attacks that
        // end earlier.
        this.runManager.OnAttackDiedAtEndOfNight.AddListener(this.OnAttackDiedAtEndOfNight);

        // Cached here because OnAttackDiedAtEndOfNight uses it on every prism death.
        this.lootManager = Manager.Get<LootManager>();
    }
    private void OnAttackDiedAtEndOfNight(Attack attack)
    {
        // Attacks without the "Prism" tag are ignored and do not proc.
        if(attack.Tags.Contains("Prism") == false) { return; }

        this.ProcTalent();

        // Each prism gives a fixed 5 experience at its own position, and the gems are then pulled
        // in straight away rather than left on the field.
        this.lootManager.AddExperienceGemsToLocation(5f, attack.transform.position);
        this.lootManager.PullLootObjectsInstantly();
    }
}
