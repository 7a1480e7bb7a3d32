/*
 * Raises AbilityPowerMultiplier by 0.5 for every current combo level, recomputing on each proc and
 * on combo reset. abilityPowerAdded remembers how much this talent has already added, so each
 * refresh applies only the difference and never stacks.
 */
using UnityEngine;

public class ShowOffTalent : ComboLevelIncreaseTalent
{
    private const float ABILITY_POWER_PER_COMBO_LEVEL = 0.5f;

    private float abilityPowerAdded;

    public override string ReferenceName => "Show Off";
    public override string Description => $"You gain {(ABILITY_POWER_PER_COMBO_LEVEL * 100f)}% Ability Power for every Combo Level";
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override int ComboLevelForProc => -1;

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), ABILITY_POWER_PER_COMBO_LEVEL * 100f);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        RefreshLuckAdded();
    }

    protected override void OnComboMeterReset()
    {
        base.OnComboMeterReset();

        RefreshLuckAdded();
    }

    /// <summary>
    /// Example: combo level 3 gives 1.5; with 1.0 added before, toAdd is 0.5. A later reset to
    /// level 0 gives toAdd of -1.5, which returns the multiplier to its value without this talent.
    /// </summary>
    private void RefreshLuckAdded()
    {
        float newLuck = ABILITY_POWER_PER_COMBO_LEVEL * runManager.GetCurrentComboLevel();
        float toAdd = newLuck - abilityPowerAdded;

        abilityPowerAdded = newLuck;
        
        runManager.CharacterSheet.AbilityPowerMultiplier += toAdd;
    }
}
