/*
 * Adds 8% to the ability power multiplier on each use, capped at 80%, and removes the accumulated
 * amount when the night completes. abilityPowerAdded tracks this talent's share so that the reset
 * subtracts exactly what was given.
 */
using UnityEngine;

public class RevitaliseTalent : OnAbilityUseTalent
{
    private const float ABILITY_POWER_TO_ADD = 0.08f;
    private const float ABILITY_POWER_CAP = 0.8f;

    private float abilityPowerAdded = 0f;

    public override string ReferenceName			=> "Revitalise";

    public override string Description				=> $"Whenever you use a Potion Ability you gain {ABILITY_POWER_TO_ADD * 100f}% Ability Power until the end of the Night (Up to a Maximum of {ABILITY_POWER_CAP * 100f}%)";

    public override TalentRarity Rarity				=> TalentRarity.Rare;

    protected override bool activateFromTalentUses	=> true;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ABILITY_POWER_TO_ADD * 100f, ABILITY_POWER_CAP * 100f);
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    public override void ProcTalent()
    {
        // The 0.04 tolerance is half a step. Ten procs give about 0.8, after which procs stop
        // until the night reset.
        if (Mathf.Abs(abilityPowerAdded - ABILITY_POWER_CAP) < 0.04f)
            return;

        base.ProcTalent();

        abilityPowerAdded += ABILITY_POWER_TO_ADD;

        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_TO_ADD;
    }

    private void OnNightComplete()
    {
        // Takes back this night's total, for example 0.4 after five procs, then starts the count
        // again from zero.
        runManager.CharacterSheet.AbilityPowerMultiplier -= abilityPowerAdded;
        abilityPowerAdded = 0f;
    }
}
