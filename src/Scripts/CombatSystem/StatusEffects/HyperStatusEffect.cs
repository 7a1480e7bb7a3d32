/*
 * A positive effect that speeds an enemy up for 2.5 seconds. Add passes a negative slow of 0.4 to
 * the enemy, and Remove passes +0.4 to undo it.
 */
using UnityEngine;

public class HyperStatusEffect : StatusEffect
{
	public const float MOVEMENT_SPEED_INCREASE = 0.4f;

	public override string StatusEffectParticlesReference => "HyperStatusEffect";

	public override string Name => "<color=#B100FF>" + base.Name + "</color>";

	/// <summary>
	/// Shows the 0.4 speed increase as 40, followed by the duration.
	/// </summary>
	public override string Description => string.Format(base.Description, 40f, Duration);

	public override float Duration => 2.5f;

	public override Vector3 ParticleOffset => Vector3.up * 0.3f;

	protected override bool removeParticlesAfterTime => true;

	protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetSlow(-0.4f);
	}

	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		enemy.SetSlow(0.4f);
	}
}
