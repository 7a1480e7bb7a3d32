/*
 * Status that confuses an enemy while it lasts. If the character sheet grants a confusion slow, it
 * also slows the enemy. Add switches the enemy's confused flag on and applies the slow, and Remove
 * switches it off and applies the negated slow. Duration shrinks each time the same enemy is
 * confused again, so repeated confusion is weaker.
 */
using Febucci.TextAnimatorForUnity;
using UnityEngine;

public class ConfusedStatusEffect : StatusEffect
{
	private const float BASE_DURATION = 4f;

    public override string StatusEffectParticlesReference => "ConfusedStatusEffect";

    public override string Name => "<swing><color=#969696>" + base.Name + "</color></swing>";

    public override string Description
    {
        get
        {
            // The slowing text shows the slow as a percentage, so 0.3 appears as 30.
            if (SlowAmount > 0f)
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-Confused-DescriptionSlowing"), 100f * SlowAmount, Duration);

            return string.Format(base.Description, Duration);
        }
    }

    public override float Duration
    {
        get
        {
            RunManager runManager = Manager.Get<RunManager>();
            if (runManager == null)
            {
                return BASE_DURATION;
            }
            // Example with no bonus: an enemy whose ConfusionCount is 1 gets 4 × 0.66⁰ = 4
            // seconds; at count 3 it gets 4 × 0.66² ≈ 1.74 seconds.
            float duration = 4f + runManager.CharacterSheet.ConfusedIncreasedDuration;
            // Before the effect has a target, such as when the description is read, the duration
            // is not reduced for repeats.
            if (targetEnemy == null)
            {
                return duration;
            }
            int previousConfusionCount = targetEnemy.ConfusionCount - 1;
            duration *= Mathf.Pow(0.66f, (float)previousConfusionCount);
            return duration;
        }
    }

    public float SlowAmount
    {
        get
        {
            RunManager runManager = Manager.Get<RunManager>();
            if (runManager == null)
            {
                return 0f;
            }
            return runManager.CharacterSheet.ConfusedSlowAmount;
        }
    }

    public override Vector3 ParticleOffset => Vector3.up * 0.5f;

    protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		enemy.SetConfused(true);
		if (SlowAmount > 0f)
		{
			enemy.SetSlow(SlowAmount);
		}
	}

	public override void Remove(EnemyUnit enemy)
	{
		base.Remove(enemy);
		enemy.SetConfused(false);
		if (SlowAmount > 0f)
		{
			// SlowAmount is read again here, so this undoes Add's slow only while the sheet value
			// is unchanged.
			enemy.SetSlow(-SlowAmount);
		}
	}
}
