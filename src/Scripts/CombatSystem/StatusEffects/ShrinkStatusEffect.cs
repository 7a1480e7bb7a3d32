/*
 * A permanent effect that drops the enemy to 1 health, slows it by 0.25, halves its scale
 * immediately and marks it Shrunk.
 */
using UnityEngine;

public class ShrinkStatusEffect : StatusEffect
{
	public const int HEALTH_VALUE_TO_SET = 1;

	private const float SCALE_MULTIPLIER = 0.5f;

	private const float SLOW_RATIO = 0.25f;

	public override string StatusEffectParticlesReference => null;

	public override string Name => "<incr a=0.5 f=0.5><color=#969696>" + base.Name + "</color></incr>";

	public override string Description => string.Format(base.Description, 1);

	public override float Duration => -1f;

	protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetCurrentHealth(1, null);
		enemy.SetSlow(0.25f);
		enemy.SetScaleMultiplier(0.5f, 0f);
		enemy.Shrunk = true;
	}

	/// <summary>
	/// The base cleanup still runs, but none of Add's changes are reverted, and an error is logged.
	/// </summary>
	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		Debug.LogError("Trying to remove the Shrink status effect - there is no support for this.");
	}
}
