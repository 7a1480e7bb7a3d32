/*
 * A damage-over-time effect with no fixed duration. Each tick, a little over a second apart, it
 * deals currentDotDamage and then lowers it by one. It removes itself once that value reaches
 * zero. Reapplying adds the reapply damage to the remaining amount, which raises both the next
 * hits and the number of ticks.
 */
using UnityEngine;

public class PoisonedStatusEffect : StatusEffect
{
	private const string HEX_COLOR = "#2DA242";

	private const float DAMAGE_INTERVAL = 1f;

	public const int INITIAL_BASE_DAMAGE = 4;

	public const int INITIAL_REAPPLY_DAMAGE = 2;

	private int currentDotDamage;

	private float lastBurnTime = Time.time;

	private RunManager runManager;

	public override string StatusEffectParticlesReference => "PoisonedStatusEffect";

	public override string Name => "<wave a=0.25><color=#2DA242>" + base.Name + "</color></wave>";

	public override string Description => string.Format(base.Description, baseDamage, reapplyDamage);

	/// <summary>
	/// -1 means GetShouldRemove never expires this effect by time, so only Tick or a phase change
	/// ends it.
	/// </summary>
	public override float Duration => -1f;

	public override float ParticleScale => 2f;

	public override bool BossesAreImmune => false;

	/// <summary>
	/// Uses the run's character sheet when a RunManager exists, and falls back to 4 otherwise. The
	/// manager is cached once found.
	/// </summary>
	private int baseDamage
	{
		get
		{
			if (runManager == null)
			{
				runManager = Manager.Get<RunManager>();
			}
			if (runManager == null)
			{
				return 4;
			}
			return runManager.CharacterSheet.BasePoisonedDamage;
		}
	}

	private int reapplyDamage
	{
		get
		{
			if (runManager == null)
			{
				runManager = Manager.Get<RunManager>();
			}
			if (runManager == null)
			{
				return 2;
			}
			return runManager.CharacterSheet.ReapplyPoisonedDamage;
		}
	}

	public override bool HasCrit => Random.value < runManager.CharacterSheet.PoisonedCritChance;

	public override Color GetColor()
	{
		Color color = Color.white;
		UnityEngine.ColorUtility.TryParseHtmlString("#2DA242", out color);
		return color;
	}

	protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		currentDotDamage = baseDamage;
		lastBurnTime = Time.time;
	}

	public override void OnDuplicateApplied()
	{
		base.OnDuplicateApplied();
		currentDotDamage += reapplyDamage;
	}

	public override void Update(EnemyUnit enemy)
	{
		base.Update(enemy);
		// The check is strict: more than one second must pass since Add or the previous tick.
		if (Time.time - lastBurnTime > 1f)
		{
			Tick();
		}
	}

	private void Tick()
	{
		targetEnemy.TryTakeDamage(currentDotDamage, null, self_inflicted: false, this);
		// With base 4 and no reapply, the hits are 4, 3, 2 and 1, for 10 damage over about four
		// seconds.
		currentDotDamage--;
		lastBurnTime = Time.time;
		if (currentDotDamage <= 0)
		{
			Remove(targetEnemy);
		}
	}
}
