/*
 * Rare talent that raises the character sheet's shared QuiverProcChanceIncrease by 0.02 when
 * equipped. Quiver talents add that value to their ProcChance, so an 8% quiver becomes 10%.
 */
using UnityEngine;

public class FinestLeatherTalent : Talent
{
    private const float INCREASED_QUIVER_PROC_CHANCE = 0.02f;
    public override string ReferenceName
    {
        get
        {
            return "Finest Leather";
        }
    }
    public override string Description
    {
        get
        {
            return "Your Quiver Talents have an additional " + INCREASED_QUIVER_PROC_CHANCE * 100f + "% chance to Activate";
        }
    }
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), INCREASED_QUIVER_PROC_CHANCE * 100f);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.QuiverProcChanceIncrease += INCREASED_QUIVER_PROC_CHANCE;
    }
}
