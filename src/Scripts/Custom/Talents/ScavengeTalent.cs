/*
 * Raises the collector proc chance increase by one percentage point when equipped. The displayed
 * figure scales that point by the sheet's collector multiplier.
 */
using UnityEngine;

public class ScavengeTalent : Talent
{
    private const float COLLECTOR_PROC_CHANCE_INCREASE = 0.01f;

    public override string ReferenceName => "Scavenge";

    public override string Description	=> $"Your Collector Talents have {100f * procChanceToIncrease}% increased chance to Activate";

    public override TalentRarity Rarity => TalentRarity.Rare;

    private float procChanceToIncrease
    {
        // With a multiplier of 2 the text shows 2%; without a run manager it falls back to the
        // plain 1%.
        get
        {
            if (runManager != null)
                return COLLECTOR_PROC_CHANCE_INCREASE * runManager.CharacterSheet.CollectorProcChanceMultiplier;

            return COLLECTOR_PROC_CHANCE_INCREASE;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * procChanceToIncrease);
    }

    public override void Equip()
    {
        // Adds the unscaled 0.01, not the multiplied value that the description displays.
        runManager.CharacterSheet.CollectorProcChanceIncrease += COLLECTOR_PROC_CHANCE_INCREASE;
    }
}
