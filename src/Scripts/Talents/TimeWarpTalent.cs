/*
 * Whenever an ability attack kills on its first hit, cuts 1 second from that ability's cooldown.
 * Equip subscribes to OnAttackKilled.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimeWarpTalent : Talent
{
    private const float COOLDOWN_REDUCITON = 1f;

    public override string ReferenceName => "Time Warp";
    public override string Description => $"Whenever an Ability kills the first target it hits the cooldown of that Ability is reduced by {COOLDOWN_REDUCITON} second";
    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), COOLDOWN_REDUCITON);
    }

    public override void Equip()
	{
        combatManager.OnAttackKilled.AddListener(OnAttackKilled);
    }

    private void OnAttackKilled(Attack attack, Unit unit)
	{
        if (!attack.IsAbility) {
            return;
        }

        // A HitCount of exactly 1 means the kill came from the attack's first hit; kills on later
        // hits do not count.
        if (attack.HitCount != 1) {
            return;
        }

        // An ability attack with no SourceAbility is skipped because there is no cooldown to
        // reduce.
        if (attack == null || attack.SourceAbility == null) {
            return;
        }

        attack.SourceAbility.ReduceCooldown(COOLDOWN_REDUCITON);
        ProcTalent();
    }
}
