/*
 * The base class for effects attached to an EnemyUnit. Apply is the entry point. It ignores dead
 * enemies and forwards to OnDuplicateApplied when the enemy already has an effect of the same
 * type. Otherwise it calls Add, increments the CombatManager's per-name count and listens for the
 * enemy's death. Add attaches particles and registers the effect on the enemy, GetShouldRemove
 * decides expiry, and Remove undoes the registration, particles and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class StatusEffect
{
	/// <summary>
	/// Only the types listed here are kept out of the random negative pool.
	/// </summary>
	public static List<Type> PositiveStatusEffectTypes = new List<Type> { typeof(HyperStatusEffect) };

	/// <summary>
	/// The pool is cached together with the game mode it was built for, and it is rebuilt whenever
	/// the current mode differs.
	/// </summary>
	private static List<Type> negativeStatusEffectTypes;

	private static GameMode? negativeStatusEffectTypesGameMode;

	protected EnemyUnit targetEnemy;

	private float applicationTime;

	protected ResourcesManager resourcesManager;

	protected LevelManager levelManager;

	protected ParticleSystem particlesInstance;

	public abstract string StatusEffectParticlesReference { get; }

	public abstract float Duration { get; }

	public static StatusEffect GetRandomNegativeStatusEffect()
	{
		GameMode? currentGameMode = Manager.Get<RunManager>() != null ? Manager.Get<RunManager>().GameMode : null;
		if (negativeStatusEffectTypes == null || negativeStatusEffectTypesGameMode != currentGameMode)
		{
			negativeStatusEffectTypesGameMode = currentGameMode;
			// Takes TypeUtility's non-abstract StatusEffect subtypes and drops every type in
			// PositiveStatusEffectTypes.
			negativeStatusEffectTypes = TypeUtility.GetNonAbstractInheritedTypesOfType<StatusEffect>().Where((Type t) => !PositiveStatusEffectTypes.Contains(t)).ToList();
			if (currentGameMode.HasValue)
			{
				GameMode gameMode = currentGameMode.Value;
				// Shrink is excluded in Waves mode, and Shred in every other mode. With no
				// RunManager, neither is removed.
				if (gameMode == GameMode.Waves)
				{
					negativeStatusEffectTypes.Remove(typeof(ShrinkStatusEffect));
				}
				if (gameMode != GameMode.Waves)
				{
					negativeStatusEffectTypes.Remove(typeof(ShredStatusEffect));
				}
			}
		}
		// The integer Random.Range excludes its upper bound, so each pool entry is equally likely.
		// Creating an instance this way needs a parameterless constructor.
		return (StatusEffect)Activator.CreateInstance(negativeStatusEffectTypes[UnityEngine.Random.Range(0, negativeStatusEffectTypes.Count)]);
	}

	/// <summary>
	/// Strips "StatusEffect" from the class name, so PoisonedStatusEffect yields keys such as
	/// StatusEffect-Poisoned-Name.
	/// </summary>
	public string LocalizationReference => GetType().Name.Replace("StatusEffect", "");

	public virtual string Name => Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-" + LocalizationReference + "-Name");

	/// <summary>
	/// Always English and never overridden, so unlike Name it carries no subclass colour or
	/// animation markup.
	/// </summary>
	public string ReferenceName => Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-" + LocalizationReference + "-Name", Language.EN);

	public virtual string Description => Manager.Get<LocalizationManager>().GetLocalizedValue("StatusEffect-" + LocalizationReference + "-Description");

	public virtual Vector3 ParticleOffset => Vector3.zero;

	public virtual float ParticleScale => 1f;

	public virtual bool ApplyKnockback => false;

	public virtual Color GetColor()
	{
		return Color.white;
	}

	public virtual bool BossesAreImmune => true;

	public virtual bool HasCrit => false;

	/// <summary>
	/// Outside the NightInProgress and WaitingForEnd phases, every effect is due for removal.
	/// Otherwise, a positive Duration expires once that many seconds have passed since the last
	/// refresh. Zero or negative never expires by time.
	/// </summary>
	public bool GetShouldRemove()
	{
		if (!IsValidCurrentLevelPhaseForStatusEffects())
		{
			return true;
		}
		if (Duration > 0f)
		{
			return Time.time - applicationTime >= Duration;
		}
		return false;
	}

	public bool IsValidCurrentLevelPhaseForStatusEffects()
	{
		if (levelManager == null)
		{
			levelManager = Manager.Get<LevelManager>();
		}
		if (levelManager.CurrentLevelPhase != LevelPhase.NightInProgress)
		{
			return levelManager.CurrentLevelPhase == LevelPhase.WaitingForEnd;
		}
		return true;
	}

	protected virtual bool removeParticlesAfterTime => false;

	public void Apply(EnemyUnit enemy)
	{
		if (enemy.Dead)
		{
			return;
		}
		StatusEffect statusEffectOfType = enemy.GetStatusEffectOfType(GetType());
		if (statusEffectOfType != null)
		{
			statusEffectOfType.OnDuplicateApplied();
			return;
		}
		Add(enemy);
		CombatManager combatManager = Manager.Get<CombatManager>();
		// The counter is keyed by Name, which for subclasses includes markup. OnEnemyDied and
		// Remove are what decrement it.
		if (combatManager.CurrentlyAppliedStatusEffectsByName.ContainsKey(Name))
		{
			combatManager.CurrentlyAppliedStatusEffectsByName[Name]++;
		}
		else
		{
			combatManager.CurrentlyAppliedStatusEffectsByName.Add(Name, 1);
		}
		combatManager.OnStatusEffectApplied.Invoke(this, enemy);
		// The listener is subscribed only on a first application, because duplicates return early
		// above.
		enemy.OnUnitDied.AddListener(OnEnemyDied);
	}

	private void OnEnemyDied(Unit enemy)
	{
		CombatManager combatManager = Manager.Get<CombatManager>();
		if (combatManager.CurrentlyAppliedStatusEffectsByName.ContainsKey(Name))
		{
			combatManager.CurrentlyAppliedStatusEffectsByName[Name]--;
		}
	}

	/// <summary>
	/// Restarts the expiry clock, so timed effects get their full Duration again.
	/// </summary>
	public virtual void OnDuplicateApplied()
	{
		RefreshApplicationTime();
		Manager.Get<CombatManager>().OnStatusEffectDuplicated.Invoke(this, targetEnemy);
	}

	protected virtual void Add(EnemyUnit enemy)
	{
		levelManager = Manager.Get<LevelManager>();
		if (!string.IsNullOrEmpty(StatusEffectParticlesReference))
		{
			resourcesManager = Manager.Get<ResourcesManager>();
			particlesInstance = resourcesManager.GetParticleSystem(StatusEffectParticlesReference, removeParticlesAfterTime);
			particlesInstance.transform.SetParent(enemy.transform);
			particlesInstance.transform.localScale = Vector3.one * ParticleScale * enemy.BuffScale;
			// The offset is multiplied by the particles' world x scale, so bigger enemies get
			// proportionally larger offsets.
			particlesInstance.transform.localPosition = Vector3.zero + ParticleOffset * particlesInstance.transform.lossyScale.x;
		}
		enemy.CurrentStatusEffects.Add(this);
		RefreshApplicationTime();
		// Set at the end of Add, so subclass code that runs after base.Add can rely on it.
		targetEnemy = enemy;
	}

	public virtual void Remove(EnemyUnit enemy)
	{
		if (particlesInstance != null)
		{
			UnityEngine.Object.Destroy(particlesInstance.gameObject);
		}
		enemy.CurrentStatusEffects.Remove(this);
		CombatManager combatManager = Manager.Get<CombatManager>();
		if (combatManager.CurrentlyAppliedStatusEffectsByName.ContainsKey(Name))
		{
			combatManager.CurrentlyAppliedStatusEffectsByName[Name]--;
		}
		enemy.OnUnitDied.RemoveListener(OnEnemyDied);
	}

	public virtual void Update(EnemyUnit enemy)
	{
	}

	public void RefreshApplicationTime()
	{
		applicationTime = Time.time;
	}
}
