/*
 * Increases BonusSoulflames by one on equip. The Soulflame element in the display list supplies
 * the singular and plural names for the description, enhancement and localized text.
 */
using System.Collections.Generic;

public class SoulExchangeTalent : Talent
{
    public override string ReferenceName => "Soul Exchange";
    public override string Description => "All Talents and Abilities that create " + this.GameplayElementsToDisplay()[0].PluralName + " create an additional " + this.GameplayElementsToDisplay()[0].Name;

    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName);

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElementsToDisplay = new List<GameplayElement>();

        gameplayElementsToDisplay.Add(new SoulflameGameplayElement());

        return gameplayElementsToDisplay;
    }

    public override TalentRarity Rarity => TalentRarity.Epic;

    /// <summary>
    /// The plural name is the first argument and the singular name the second, matching the order
    /// in Description.
    /// </summary>
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].PluralName, this.GameplayElementsToDisplay()[0].Name);

    public override void Equip()
    {
        // Adds to the shared counter rather than setting it, so each equip stacks with any other
        // source of bonus Soulflames.
        this.runManager.CharacterSheet.BonusSoulflames += 1;
    }
}
