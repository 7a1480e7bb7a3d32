/*
 * Epic talent that, on equip, writes a 0.35 rune protection chance to the character sheet and
 * procs each time the combat manager raises OnRuneProtected. Its description is built around the
 * single rune gameplay element that it displays.
 */
using System.Collections.Generic;

public class ArchaeologistTalent : Talent
{
    private const float DUPLICATION_CHANCE = 0.35f;

    public override string ReferenceName => "Archaeologist";
    public override string Description => "Whenever a " + GameplayElementsToDisplay()[0].Name + " explodes you have a " + (DUPLICATION_CHANCE * 100f) + 
        "% chance to not destroy it";
    public override TalentRarity Rarity => TalentRarity.Epic;
    /// <summary>
    /// Index 0 is the rune element created in GetGameplayElementsToDisplay, so the format arguments
    /// are the rune's name and 35.
    /// </summary>
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name, DUPLICATION_CHANCE * 100f);

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new RuneGameplayElement());
        return gameplay_elements;
    }

    public override void Equip()
    {
        // This assigns rather than adds, so the chance becomes 0.35 whatever value was there
        // before.
        runManager.CharacterSheet.RuneProtectionChance = DUPLICATION_CHANCE;
        combatManager.OnRuneProtected.AddListener(ProcTalent);
    }
}
