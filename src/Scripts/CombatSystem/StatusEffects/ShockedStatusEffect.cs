/*
 * Stuns the enemy for as long as the effect lasts, setting the stun in Add and clearing it in
 * Remove. Duration is 2 seconds plus the character sheet's ShockedDurationIncrease, and it is
 * re-read on every access.
 */
using UnityEngine;

public class ShockedStatusEffect : StatusEffect
{
	public const float BASE_DURATION = 2f;

	public override string StatusEffectParticlesReference => "ShockedStatusEffect";

	public override string Name => "<shake a=0.5><color=#FFFB00>" + base.Name + "</color></shake>";

	public override string Description => string.Format(base.Description, Duration.ToString());

	public override float Duration
	{
		get
		{
			float duration = 2f;
			RunManager runManager = Manager.Get<RunManager>();
			if (runManager != null)
			{
				duration += runManager.CharacterSheet.ShockedDurationIncrease;
			}
			return duration;
		}
	}

	public override Vector3 ParticleOffset => Vector3.down * 0.3f;

	protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetStun(stunned: true);
	}

	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		enemy.SetStun(stunned: false);
	}
}
