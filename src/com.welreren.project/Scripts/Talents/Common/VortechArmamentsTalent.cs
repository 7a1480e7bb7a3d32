/*
 * Raises the per-range damage bonus and its cap on each fired basic-attack bullet. A non-bullet
 * attack only logs an error. ShowProc is overridden to false.
 */
using UnityEngine;
using UnityEngine.Events;

public class VortechArmamentsTalent : OnBasicAttackFiredTalent
{
    private const float DAMAGE_BONUS = 1f;
    private const float RANGE_REQUIRED = 2f;
    private const int MAXIMUM_DAMAGE_ADDED = 3;
	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Vortech Armaments";

	public override string Description => $"Your basic attacks deal an additional {DAMAGE_BONUS} damage for every {RANGE_REQUIRED} range travelled (up to a maximum of {MAXIMUM_DAMAGE_ADDED} Damage)";
	public override bool ShowProc => false;

	protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), DAMAGE_BONUS, RANGE_REQUIRED, MAXIMUM_DAMAGE_ADDED);
	}

	public override void OnBasicAttackFired(Attack attack)
	{
        if (attack is Bullet bullet)
        {
            // Both fields are added to rather than set, so the bonus stacks on whatever the bullet
            // already carries.
            bullet.DamagePerRangeTravelled += 0.5f;
            bullet.MaximumDamageAddedFromRangeTravelled += 3;
        }
        else
            Debug.LogError("Trying to buff an attack that isn't a bullet?");
	}
}
