/*
 * An effect with no time limit that bosses are immune to. About once a second it deals 20% of the
 * enemy's current health, rounded up. It also shrinks the enemy to 80% of its present scale.
 */
using UnityEngine;

public class ShredStatusEffect : StatusEffect
{
	public const float BASE_DURATION = 2f;

	private const float HEALTH_REDUCTION_RATIO = 0.2f;

	private const float SHRED_INTERVAL = 1f;

	private float lastShredTime = Time.time;

	public override string StatusEffectParticlesReference => "WoundedStatusEffect";

	public override string Name => "<pend a=0.5><color=#FF9292>" + base.Name + "</color></pend>";

	public override string Description => string.Format(base.Description, 20f);

	public override bool BossesAreImmune => true;

	public override float Duration => -1f;

	public override Vector3 ParticleOffset => Vector3.zero;

	public override void Update(EnemyUnit enemy)
	{
		base.Update(enemy);
		if (Time.time - lastShredTime > 1f)
		{
			Shred();
		}
	}

	private void Shred()
	{
		// For example, 7 current HP gives ceil(1.4) = 2 damage, and any positive health yields at
		// least 1.
		int shredDamage = Mathf.CeilToInt((float)targetEnemy.CurrentHealthPoints * 0.2f);
		targetEnemy.TryTakeDamage(shredDamage, null, self_inflicted: false, this);
		// The shrink compounds: after three shreds the scale is 0.8^3, about 0.51 of the starting
		// value.
		targetEnemy.SetScaleMultiplier(targetEnemy.scaleMultiplier * 0.8f, 0.5f);
		lastShredTime = Time.time;
	}
}
