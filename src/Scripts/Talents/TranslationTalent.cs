/*
 * Sets HasTranslation on the character sheet when equipped; the class holds no state of its own.
 */
using UnityEngine;

public class TranslationTalent : Talent
{
    public override string ReferenceName => "Translation";
    public override string Description => $"Collector Talents can now Activate when Runes Detonate";
    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
	{
        runManager.CharacterSheet.HasTranslation = true;
    }
}
