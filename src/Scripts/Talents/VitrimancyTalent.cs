/*
 * Legendary talent that raises the character sheet's PrismDamageMultiplier by 0.5 on Equip and
 * subscribes to level phase changes. Whenever a NightInProgress phase begins, it spawns a prism in
 * each of the four directions through NinjaClass. The tooltip's names come from a single Prism
 * gameplay element.
 */
using System.Collections.Generic;

public class VitrimancyTalent : Talent
{
	private const float PRISM_DAMAGE_MULTIPLIER = 0.5f;


    public override string ReferenceName => "Vitrimancy";
    public override string Description => "Create a " + GameplayElementsToDisplay()[0].Name + " in each lane at the start of each Night, your " + GameplayElementsToDisplay()[0].PluralName + " increase damage of Basic Attacks that pass through them by an additional " + (PRISM_DAMAGE_MULTIPLIER * 100.0f).ToString() + "%";
    public override string Enhancement => string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);
    public override TalentRarity Rarity => TalentRarity.Legendary;





    // Methods: Protected
    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new PrismGameplayElement());
        return gameplayElements;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name, GameplayElementsToDisplay()[0].PluralName, PRISM_DAMAGE_MULTIPLIER * 100.0f);
    }



    // Methods: Public
    public override void Equip()
    {
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        // The multiplier is added once at equip, while the prisms are created again each Night.
        runManager.CharacterSheet.PrismDamageMultiplier += PRISM_DAMAGE_MULTIPLIER;
	}



    // Methods: Private
    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != global::LevelPhase.NightInProgress)
        {
            return;
        }

        // The loop casts 0 through 3 to Direction and spawns one prism per value.
        for (int directionIndex = 0; directionIndex < 4; directionIndex++)
        {
            NinjaClass.SpawnPrismAtDirectionalOffset((Direction) directionIndex);
        }
    }
}
