/*
 * On each player critical strike, cuts 1 second from the cooldown of one randomly chosen ability
 * that is currently cooling down, at most once every 0.5 seconds. Equip and Unequip bind the
 * OnPlayerCrit listener, and lastProcTime holds the time of the last successful reduction.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CriticalTimingTalent : Talent
{
    public const float ABILITY_COOLDOWN_REDUCTION = 1f;
    public const float INTERNAL_COOLDOWN = 0.5f;

    /// <summary>
    /// Starts at 0, so a crit only passes the internal cooldown once game time has reached 0.5
    /// seconds.
    /// </summary>
    private float lastProcTime = 0f;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Critical Timing";
    public override string Description => $"Landing a Critical Strike reduces the cooldown of a random ability by {ABILITY_COOLDOWN_REDUCTION} second " + StringUtility.FormatTextToCalculation($"Cooldown: {INTERNAL_COOLDOWN} seconds");

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), ABILITY_COOLDOWN_REDUCTION, INTERNAL_COOLDOWN);
    }

    public override void Equip() {
        runManager.OnPlayerCrit.AddListener(OnPlayerCrit);
    }

    public override void Unequip() {
        runManager.OnPlayerCrit.RemoveListener(OnPlayerCrit);
    }
    public void OnPlayerCrit()  {
        List<Ability> validAbilities = runManager.CharacterSheet.AbilityList.Where(a => a.AbilityIsOnCooldown).ToList();

        // If nothing is on cooldown, the crit is ignored and lastProcTime stays unchanged, so the
        // internal cooldown is not used up.
        if (validAbilities.Count <= 0)
		{
            return;
		}

        // Example: with the last proc at 10.2, a crit at 10.5 gives 0.3 < 0.5 and is ignored,
        // while a crit at 10.7 passes.
        if (Time.time - lastProcTime < INTERNAL_COOLDOWN) {
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so the index always lies
        // within validAbilities.
        validAbilities[Random.Range(0, validAbilities.Count)].ReduceCooldown(ABILITY_COOLDOWN_REDUCTION);
        ProcTalent();

        lastProcTime = Time.time;
    }
}
