/*
 * Damage-over-time status that deals decay damage about once a second. With Pestilence, it
 * finishes off an enemy whose health ratio is at or below the talent's threshold. When the enemy
 * dies from something other than itself, the decay spreads to the nearest enemy within 4 units, or
 * to the two nearest with Pestilence. A travelling particle effect shows the spread. The
 * RunManager is cached lazily, because Description and DecayDamage can be read before Add runs.
 */
using System;
using DG.Tweening;
using Febucci.TextAnimatorForUnity;
using UnityEngine;
using UnityEngine.Events;

public class DecayStatusEffect : StatusEffect
{
	private const string DECAY_SPREAD_PARTICLE_REFERENCE = "DecaySpread";

	private const float DAMAGE_INTERVAL = 1f;

	private float lastDecayTime = Time.time;

	private const int BASE_DOT_DAMAGE = 2;

	/// <summary>
	/// Shared event across all decay effects, raised when a decay tick leaves its target dead and
	/// when Pestilence spreads to a second enemy.
	/// </summary>
	public static UnityEvent OnPestilenceProcced = new UnityEvent();

	protected RunManager runManager;

	private const int PESTILENCE_INSTANT_KILL_DAMAGE = 99999;
	public override bool BossesAreImmune => false;
    public override string StatusEffectParticlesReference => "DecayStatusEffect";
    public override string Name => "<wiggle a=0.1><color=#BC68E7>" + base.Name + "</color></wiggle>";

    public override string Description
    {
        get
        {
            if (runManager == null)
                runManager = Manager.Get<RunManager>();

            // Pestilence text fills {1} with the health threshold as a percentage.
            if (runManager != null && runManager.CharacterSheet.HasPestilence)
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-Decay-DescriptionPestilence"), DecayDamage, PestilenceTalent.BONUS_DAMAGE_RATIO * 100);

            return string.Format(base.Description, DecayDamage);

        }
    }

    public override float Duration => -1f;

    public int DecayDamage
    {
        get
        {
            if (runManager == null)
                runManager = Manager.Get<RunManager>();

            if (runManager == null)
            {
                return BASE_DOT_DAMAGE;
            }
            // Example: a DecayBonusDamage of 2 gives 4; if decay can crit and the crit multiplier
            // is 1.5, the tick deals RoundToInt(6.0) = 6.
            int damage = BASE_DOT_DAMAGE + runManager.CharacterSheet.DecayBonusDamage;
            if (runManager.CharacterSheet.DecayCriticallyStrikes)
            {
                damage = Mathf.RoundToInt((float)damage * runManager.CharacterSheet.CriticalHitDamageMultiplier);
            }
            return damage;
        }
    }

    public override bool HasCrit => runManager.CharacterSheet.DecayCriticallyStrikes;

    protected override void Add(EnemyUnit enemy)
	{
		base.Add(enemy);
		// Listening for the enemy's death is what lets the decay spread.
		enemy.OnUnitDied.AddListener(OnUnitDeath);
        lastDecayTime = Time.time;
	}

	public override void Update(EnemyUnit enemy)
	{
		base.Update(enemy);
		// Ticks only after more than a second has passed since the previous tick, or since Add.
		if (Time.time - lastDecayTime > 1f)
		{
			Decay();
        }
    }

	private void Decay()
	{
		if (runManager == null)
			runManager = Manager.Get<RunManager>();

        int decayDamage = DecayDamage;

        if (targetEnemy != null)
        {
            // Below the threshold, the damage is raised to the enemy's full current health, so the
            // tick is meant to kill outright.
            if (runManager.CharacterSheet.HasPestilence && targetEnemy.CurrentHealthRatio <= PestilenceTalent.BONUS_DAMAGE_RATIO)
                decayDamage = targetEnemy.CurrentHealthPoints;
        }

        targetEnemy.TryTakeDamage(decayDamage, null, false, this);

        if (targetEnemy.Dead)
            OnPestilenceProcced.Invoke();

        lastDecayTime = Time.time;
	}

    private void OnUnitDeath(Unit unit)
	{
		// Spreading needs an enemy's position and status list, so other unit types are logged and
		// ignored.
		EnemyUnit deadEnemy = unit as EnemyUnit;
		if (deadEnemy == null)
		{
			Debug.LogError("Decay spread is not supported for non-enemies");
			return;
		}
		if (runManager == null)
			runManager = Manager.Get<RunManager>();

        if (!unit.DeathWasSelfInflicted)
		{
			var livingEnemyUnits = levelManager.LivingEnemyUnits;
			EnemyUnit closestEnemy = null;
			// 1000 is a starting value larger than any allowed distance; the 4-unit cap is the
			// real limit.
			float closestDistance = 1000f;
			EnemyUnit secondClosestEnemy = null;
			float maxSpreadDistance = 4f;
			float secondClosestDistance = 1000f;
			for (int i = 0; i < livingEnemyUnits.Count; i++)
			{
				EnemyUnit candidateEnemy = livingEnemyUnits[i];
				// Defiant elites and enemies that already decay are never chosen, so decay does
				// not stack on one enemy.
				if (candidateEnemy.EliteTrait == EliteTraitType.Defiant || candidateEnemy.CurrentStatusEffects.Exists((StatusEffect s) => s is DecayStatusEffect))
				{
					continue;
				}
				float distance = Vector3.Distance(candidateEnemy.transform.position, deadEnemy.transform.position);
				// A closer candidate pushes the old closest down to second place. Example:
				// distances 1, 3, 2 in that order end with closest 1 and second 2.
				if (distance < closestDistance && distance < maxSpreadDistance)
				{
					if (closestEnemy != null)
					{
						secondClosestEnemy = closestEnemy;
						secondClosestDistance = closestDistance;
					}
					closestEnemy = candidateEnemy;
					closestDistance = distance;
				}
				else if (distance < secondClosestDistance && distance < maxSpreadDistance)
				{
					secondClosestEnemy = candidateEnemy;
					secondClosestDistance = distance;
				}
			}
			if (closestEnemy != null)
			{
				SpreadToEnemy(closestEnemy);
				// The second target and the Pestilence event only happen when a closest target was
				// found as well.
				if (runManager.CharacterSheet.HasPestilence && secondClosestEnemy != null)
				{
					SpreadToEnemy(secondClosestEnemy);
					OnPestilenceProcced.Invoke();
				}
			}
		}
    }

	private void SpreadToEnemy(EnemyUnit enemy_unit)
	{
		// The new effect is its own DecayStatusEffect with its own timer and death listener, so it
		// can spread again later.
		enemy_unit.TryAddStatusEffect(new DecayStatusEffect());

        var spread_particles = resourcesManager.GetParticleSystem(DECAY_SPREAD_PARTICLE_REFERENCE, false);
        // The particles start at the dying enemy's position and move to the new host over half a
        // second.
        spread_particles.transform.position = targetEnemy.transform.position;
        float spreadDuration = 0.5f;
		spread_particles.transform.DOMove(enemy_unit.transform.position, spreadDuration).onComplete = delegate
		{
			// Unity's bool conversion is false for an object already destroyed, so this avoids
			// destroying it twice.
			if ((bool)spread_particles)
			{
				UnityEngine.Object.Destroy(spread_particles.gameObject);
			}
		};
	}
}
