/*
 * Epic talent that lowers the character sheet's sigil requirement ratio by 0.5 on equip and
 * describes itself using the rune gameplay element's name.
 */
using System.Collections.Generic;

public class LinguistTalent : Talent
{
    private const float SIGIL_REQUIREMENT_REDUCTION = 0.5f;

    public override string ReferenceName => "Linguist";
    public override string Description => GameplayElementsToDisplay()[0].Name + " Talents require " + (SIGIL_REQUIREMENT_REDUCTION * 100f) + "% fewer kills to Activate";
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string Enhancement => GetDisplayDescription();
    public override bool ShowSynergyDescription => true;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new RuneGameplayElement());
        return gameplay_elements;
    }

    protected override string GetLocalizedDescription()
    {
        // Formats the localised text with the rune element's name and 50.
        return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name, SIGIL_REQUIREMENT_REDUCTION * 100f);
    }

    public override void Equip()
    {
        // This subtracts rather than sets and is never undone in this class, so a ratio of 1.0
        // becomes 0.5 after one equip.
        runManager.CharacterSheet.SigilRequirementRatio -= SIGIL_REQUIREMENT_REDUCTION;
    }
}
