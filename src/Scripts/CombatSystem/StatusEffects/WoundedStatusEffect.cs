/*
 * Marks the enemy wounded while the effect lasts, with SetWounded true in Add and false in Remove.
 * Duration is 2 seconds plus the character sheet's WoundedDurationIncrease. Unlike the base
 * default, bosses are not immune.
 */
using UnityEngine;

public class WoundedStatusEffect : StatusEffect
{
	public const float BASE_DURATION = 2f;

	public override string StatusEffectParticlesReference => "WoundedStatusEffect";

	public override string Name => "<pend a=0.5><color=#FF9292>" + base.Name + "</color></pend>";

	public override string Description => string.Format(base.Description, Duration.ToString());

	public override bool BossesAreImmune => false;

	public override float Duration
	{
		get
		{
			float duration = 2f;
			RunManager runManager = Manager.Get<RunManager>();
			if (runManager != null)
			{
				duration += runManager.CharacterSheet.WoundedDurationIncrease;
			}
			return duration;
		}
	}

	public override Vector3 ParticleOffset => Vector3.zero;

	protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetWounded(wounded: true);
	}

	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		enemy.SetWounded(wounded: false);
	}
}
