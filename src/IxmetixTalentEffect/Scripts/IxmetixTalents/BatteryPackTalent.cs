/*
 * Grants, when equipped, random Common talents equal to the summed maximum charges of every
 * ability on the character sheet, capped at 25. The same count feeds the English description, the
 * localized format string and Equip, so the number shown matches the number handed out.
 */
using UnityEngine;

public class BatteryPackTalent : Talent
{
    private const int MAXIMUM_TALENTS_TO_ADD = 25;

    public override string ReferenceName => "Battery Pack";
    public override string Description => $"Gain {GetCommonTalentsToAdd()} random Common Talents (one for each charge your Abilities have)" + StringUtility.FormatTextToReferenceStyle($"Maximum {MAXIMUM_TALENTS_TO_ADD} Talents");
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), GetCommonTalentsToAdd(), MAXIMUM_TALENTS_TO_ADD);
    }

    /// <summary>
    /// Sums EffectiveMaxCharges over AbilityList, or returns 2 when there is no runManager.
    /// Example: abilities with 3, 2 and 1 charges give 6, while a total of 30 is cut to 25.
    /// </summary>
    private int GetCommonTalentsToAdd()
	{
        if (runManager == null) { 
        return 2; 
        }

        int amountToReturn = 0;

        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i ++)
		{
            amountToReturn += runManager.CharacterSheet.AbilityList[i].EffectiveMaxCharges;
		}

        // A negative sum is also replaced by the cap of 25, not by zero.
        if (amountToReturn > MAXIMUM_TALENTS_TO_ADD || amountToReturn < 0) {
            amountToReturn = MAXIMUM_TALENTS_TO_ADD;
        }

        return amountToReturn;
	}

    public override void Equip()
	{
        runManager.CharacterClass.AddRandomCommonTalents(GetCommonTalentsToAdd());
    }
}
