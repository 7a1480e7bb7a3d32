/*
 * Abstract base for weapons thrown on a timer. Equip starts a timed event of timeBetweenThrows;
 * each completion starts the next one and, while combat is in progress, procs the talent, which
 * throws in a random direction. Each throw builds a FireProjectileExecution from overridable
 * range, speed, prefab, position and damage values, scales the bullet by attack damage, and may
 * queue an Ace follow-up throw. Entering a level phase resets the pending timer to a full interval
 * plus a random offset of 0.5 to 2 seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public abstract class ThrowingWeaponTalent : Talent
{
	protected const float ABSOLUTE_MINIMUM_TIME_BETWEEN_THROWS = 0.25f;

	protected const float ONE_HUNDRED = 100f, ONE_HALF = 0.5f;

	public const float STANDARD_TIME_BETWEEN_THROWING_WEAPONS = 6f;

	private const int NORMAL_ATTACK_DAMAGE = 5;

	private TimedEvent throwingWeaponTimedEvent;

	public const float THROWING_WEAPON_HEIGHT = 0.5f;

	protected abstract string projectilePrefabReference { get; }

	/// <summary>
	/// Clamped to at least 0.25 s, so a sheet value of 0.1 gives 0.25. Without a runManager the 6 s
	/// standard is used.
	/// </summary>
	protected virtual float timeBetweenThrows => !((Object)runManager == (Object)null) ? Mathf.Max(runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows, 0.25f) : 6f;

	protected virtual float baseAttackDamageScaling => 0.5f;

	protected virtual float baseProjectileSpeed => 5f;

	protected virtual float projectileRange => 8f;

	protected virtual float firstCastMaxVariance => 2f;

	protected virtual float firstCaseMinVariance => 0.5f;

	protected virtual int projectilesToThrow => 1;

	/// <summary>
	/// Re-rolled on every read, between firstCaseMinVariance and firstCastMaxVariance.
	/// </summary>
	protected float firstCastOffset => Random.Range(firstCaseMinVariance, firstCastMaxVariance);

	protected virtual int damage
	{
		get
		{
			if ((Object)runManager == (Object)null)
			{
				return Mathf.CeilToInt(5f * attackDamageScaling);
			}
			// Example: an AttackDamage of 7 with scaling 0.5 gives 3.5, rounded up to 4.
			return Mathf.CeilToInt((float)runManager.CharacterSheet.AttackDamage * attackDamageScaling);
		}
	}

	protected float attackDamageScaling
	{
		get
		{
			if ((Object)runManager == (Object)null)
			{
				return baseAttackDamageScaling;
			}
			// The sheet's bonus ratio adds to the base, so 0.5 + 0.2 gives 0.7.
			return baseAttackDamageScaling + runManager.CharacterSheet.BonusThrowingWeaponAttackDamageRatio;
		}
	}

	protected float projectileSpeed
	{
		get
		{
			if ((Object)runManager == (Object)null)
			{
				// Fetched here when unset, so the speed can be read before runManager has been
				// assigned.
				runManager = Manager.Get<RunManager>();
			}
			return baseProjectileSpeed + runManager.CharacterSheet.BonusThrowingWeaponSpeed;
		}
	}

	private List<string> GetTags()
	{
		return GameplayElementsToDisplay().Select((GameplayElement e) => e.AttackTag).ToList();
	}

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> list = new List<GameplayElement>();
		list.Add(new ThrowingWeaponGameplayElement());
		return list;
	}

	public override void Equip()
	{
		RefreshTimedEvent();
	}

	private void RefreshTimedEvent()
	{
		// The new event replaces the field, so OnLevelPhaseEntered resets the most recently
		// created timer.
		throwingWeaponTimedEvent = qn.AddTimedEvent(timeBetweenThrows);
		throwingWeaponTimedEvent.OnTimedEventEnded.AddListener(OnTimedEventComplete);
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		throwingWeaponTimedEvent.ResetDuration(timeBetweenThrows + firstCastOffset);
	}

	private void OnTimedEventComplete(TimedEvent timed_event)
	{
		// Rescheduling comes before the combat check so the cycle keeps running outside combat;
		// throws happen only while CombatInProgress.
		RefreshTimedEvent();
		if (levelManager.CombatInProgress)
		{
			ProcTalent();
		}
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		ExecuteWeaponThrow(InputManager.GetRandomDirection());
	}

	public virtual void ExecuteWeaponThrow(Direction direction)
	{
		for (int i = 0; i < projectilesToThrow; i++)
		{
			FireProjectile(direction);
			// For each projectile with Ace, a 25% roll queues another throw 0.5 s later, aimed at
			// the player's facing direction at that moment.
			if (runManager.CharacterSheet.HasAce && Random.value < 0.25f)
			{
				qn.AddTimedEvent(0.5f).OnTimedEventEnded.AddListener(delegate
				{
					FireProjectile(runManager.PlayerInstance.GetFacingDirection());
					combatManager.OnAceWeaponThrown.Invoke();
				});
			}
			// Successive projectiles step through Direction values, wrapping to North when the
			// increment reaches None. Two projectiles therefore go in the given direction and the
			// next one.
			direction = (Direction)((int)direction + 1);
			if (direction == Direction.None)
			{
				direction = Direction.North;
			}
		}
		if ((Object)combatManager == (Object)null)
		{
			combatManager = Manager.Get<CombatManager>();
		}
		// After the throws, this weapon's type name is recorded with the combat manager, which is
		// fetched first if unset.
		combatManager.AddUniqueThrowingWeaponReference(GetType().ToString());
	}

	public virtual Vector2 FirePosition(Direction direction)
	{
		// The base position ignores direction: it uses the player's x at the fixed 0.5 height.
		return new Vector2(playerUnit.transform.position.x, 0.5f);
	}

	public GameObject ProjectilePrefab
	{
		get
		{
			if ((Object)resourcesManager == (Object)null)
			{
				resourcesManager = Manager.Get<ResourcesManager>();
			}
			return resourcesManager.GetAbilityPrefab(projectilePrefabReference);
		}
	}

	protected virtual bool rotateToDirection => true;

	protected virtual FireProjectileExecution CreateExecution(Direction direction)
	{
		return new FireProjectileExecution
		{
			ProjectileRange = projectileRange,
			ProjectileSpeed = projectileSpeed,
			ProjectilePrefab = ProjectilePrefab,
			RotateToDirection = rotateToDirection,
			FirePosition = FirePosition(direction),
			Damage = damage,
			Direction = direction,
			Tags = GetTags()
		};
	}

	protected virtual Bullet FireProjectile(Direction direction)
	{
		Bullet bullet = CreateExecution(direction).FireProjectile();
		if ((Object)bullet == (Object)null)
		{
			return null;
		}
		bullet.IsAbility = false;
		bullet.SetSizeOverride(bullet.transform.localScale.x * GetSizeMultiplier());
		return bullet;
	}

	protected virtual float GetSizeMultiplier()
	{
		// Example: an AttackDamage of 10 gives 1.5, and 20 or more caps at 2.5. An AttackDamage of
		// 3 gives 0.8, because only the upper bound is clamped.
		return Mathf.Min(1f + 0.1f * (float)(runManager.CharacterSheet.AttackDamage - 5), 2.5f);
	}
}
