/*
 * An enemy that burrows underground and resurfaces in another lane. Update flags a pending burrow
 * when the player is inside the allowed distance window, and TryTakeDamage flags one after a
 * direct hit. Burrow then runs once nothing blocks it: it hides the unit, records the exit point
 * and spawns particles. After burrowDuration seconds, Unburrow moves the unit to that point,
 * reveals it and raises OnUnburrowed. Burrow clears CanBurrowAdditionalTime, so without
 * CanBurrowUnlimitedTimes further burrows need that flag set again.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Gulf : EnemyUnit
{
	// Public variables.
	public UnitEvent OnUnburrowed = new UnitEvent();

	public bool CanBurrowUnlimitedTimes;
	public float MaximumDistanceFromPlayerForBurrowOverride = -1f;
	public float MinimumDistanceFromPlayerForBurrowOverride = -1f;
	/// <summary>
	/// A value above zero fixes the exit distance from the player; zero or below keeps the unit's
	/// current distance.
	/// </summary>
	public float BurrowExitPositionOverride = -1f;
	/// <summary>
	/// The number of seconds after the last burrow before damage can trigger another one.
	/// </summary>
	public float BurrowCooldown;
	public bool CanBurrowAdditionalTime = true;
	public bool CanBurrowFromDistance = true;
	public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Hard;
	public override string LongDescription => string.Format(base.LongDescription, rawMaximumDistanceFromPlayerForBurrow);
	/// <summary>
	/// Speed drops to zero only after a burrow has started and while burrowDuration has not yet
	/// elapsed.
	/// </summary>
	public override float BaseMovementSpeed => !GetHasBurrowed() || !GetIsBurrowed() ? 1.1f : 0f;
	public override int BaseCollisionDamage => 5;
	public override int BaseExperienceValue => 6;
	public override int MaxHealthPoints => 23;
	public List<ParticleSystem> ShownMovementParticles = new List<ParticleSystem>();
	
	// Protected variables.
	protected virtual bool shouldSwitchLanes => true;
	protected virtual float burrowDuration => 2f;
	protected virtual float rawMaximumDistanceFromPlayerForBurrow => 3.5f;
	protected float maximumDistanceFromPlayerForBurrow => MaximumDistanceFromPlayerForBurrowOverride >= 0f ? MaximumDistanceFromPlayerForBurrowOverride : rawMaximumDistanceFromPlayerForBurrow;
	/// <summary>
	/// The default of -1 sets no lower bound on any non-negative distance.
	/// </summary>
	protected virtual float rawMinimumDistanceFromPlayerForBurrow => -1f;
	protected float minimumDistanceFromPlayerForBurrow => MinimumDistanceFromPlayerForBurrowOverride >= 0f ? MinimumDistanceFromPlayerForBurrowOverride : rawMinimumDistanceFromPlayerForBurrow;
	protected virtual float distanceFromPlayerToExitBurrow => BurrowExitPositionOverride > 0f ? BurrowExitPositionOverride : DistanceFromPlayer;
	/// <summary>
	/// lastBurrowTime starts at 0, so before the first burrow the cooldown counts from the start of
	/// play.
	/// </summary>
	protected virtual bool burrowOnDamageTaken => Time.time - lastBurrowTime >= BurrowCooldown && (CanBurrowUnlimitedTimes || CanBurrowAdditionalTime);

	// Private variables.
	private float burrowStartTime = -1f, lastBurrowTime;
	private const float BURROW_DOWN_DURATION = .1f;
	private const string BURROW_PARTICLE_SYSTEM_REFERENCE = "BurrowParticles";
	private const string BURROW_MOVEMENT_PARTICLE_SYSTEM_REFERENCE = "BurrowParticlesMovement";
	/// <summary>
	/// False from Burrow until Unburrow runs; it gates both resurfacing and the next burrow.
	/// </summary>
	public bool HasUnburrowed;
	private bool burrowWhenNextPossible;
	private Vector3 targetUnburrowPosition;
	private Direction unburrowTargetDirection;
	private ParticleSystem burrowDownParticles, burrowMoveParticles, burrowUpParticles;
	public override Vector3 HealthBarOffset => CurrentTravelDirection == Direction.East ? new Vector3(INFESTED_ELITE_TRAIT_SPEED_RATIO, -0.25f, 0f) : new Vector3(0.1f, -0.25f, 0f);
	/// <summary>
	/// The health bar is hidden from the first burrow until the unit resurfaces.
	/// </summary>
	public override bool HealthBarHidden => GetHasBurrowed() && !HasUnburrowed;
	
	protected override void Start()
	{
		base.Start();
		DisplayShownMovementParticles(currentFaceDirection);
	}

	public override Tween SetScaleMultiplier(float scale_ratio, float scale_duration = .5f)
	{
		Tween tween = base.SetScaleMultiplier(scale_ratio, scale_duration);
		// Re-applied after the base call so the movement particles take the new scale.
		DisplayShownMovementParticles(currentFaceDirection);
		return tween;
	}

	protected override void Update()
	{
		base.Update();
		if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
		{
			return;
		}
		// The flag persists across frames, so a burrow requested while blocked still runs once
		// GetShouldBurrow allows it.
		if (GetShouldBurrowWhenPossible())
		{
			burrowWhenNextPossible = true;
		}
		if (GetShouldBurrow())
		{
			Burrow();
		}
		if (GetShouldUnburrow())
		{
			Unburrow();
		}
	}

	private bool GetShouldBurrowWhenPossible()
	{
		return CanBurrowFromDistance && DistanceFromPlayer <= maximumDistanceFromPlayerForBurrow && DistanceFromPlayer >= minimumDistanceFromPlayerForBurrow && (CanBurrowUnlimitedTimes || CanBurrowAdditionalTime || !GetHasBurrowed());
	}

	private bool GetShouldBurrow()
	{
		// A burrow is blocked during a sticky attack, during a movement override tween or while
		// abilities are disabled. A second burrow also needs the first one to have resurfaced.
		return stickyAttack == null && movementOverrideTween == null && !UnableToUseAbilities && burrowWhenNextPossible && (!GetHasBurrowed() || HasUnburrowed);
	}

	public override bool TryAddStatusEffect(StatusEffect status_effect)
	{
		// The check short-circuits, so while the unit is underground the base method is never
		// called and no effect is applied.
		return !GetIsBurrowed() && base.TryAddStatusEffect(status_effect);
	}

	public override bool TryTakeDamage(int damage, Attack source = null, bool self_inflicted = false, StatusEffect status_effect_source = null)
	{
		bool tookDamage = base.TryTakeDamage(damage, source, self_inflicted, status_effect_source);
		// Only hits that landed and did not come from a status effect can request a burrow, and
		// the cooldown must have passed.
		if (status_effect_source == null && burrowOnDamageTaken && tookDamage && (CanBurrowUnlimitedTimes || CanBurrowAdditionalTime || !GetHasBurrowed()))
		{
			burrowWhenNextPossible = true;
		}
		return tookDamage;
	}

	public override void RefreshScale()
	{
		if (GetIsBurrowed())
		{
			return;
		}
		base.RefreshScale();
	}

	private bool GetHasBurrowed()
	{
		return burrowStartTime > 0f;
	}

	private bool GetIsBurrowed()
	{
		// Example: with burrowStartTime 10 and burrowDuration 2, this is true until time 12; after
		// that, GetShouldUnburrow becomes true if HasUnburrowed is still false.
		return Time.time - burrowStartTime < burrowDuration;
	}

	private bool GetShouldUnburrow()
	{
		return !HasUnburrowed && GetHasBurrowed() && !GetIsBurrowed();
	}

	private void Burrow()
	{
		lastBurrowTime = Time.time;
		burrowStartTime = Time.time;
		
		// Figure out what lane to go to and then where that lane is.
		unburrowTargetDirection = shouldSwitchLanes ? InputManager.GetOppositeDirection(currentFaceDirection) : currentFaceDirection;
		// The exit point lies on the side of the player opposite the new facing, at
		// distanceFromPlayerToExitBurrow from the player.
		targetUnburrowPosition = InputManager.GetPositionOffsetFromPlayerInDirection(distanceFromPlayerToExitBurrow, InputManager.GetOppositeDirection(unburrowTargetDirection));
		if (currentFaceDirection == Direction.East || currentFaceDirection == Direction.West)
		{
			// On horizontal lanes the exit height is replaced with AdditionalHeightOffset.
			targetUnburrowPosition.y = AdditionalHeightOffset;
		}
		
		// Create the down particles.
		burrowDownParticles = CreateParticles(BURROW_PARTICLE_SYSTEM_REFERENCE, BURROW_DOWN_DURATION, transform.position);
		burrowDownParticles.transform.localScale = Vector3.one * GetScale();
		
		// Crreate the burrow particles.
		burrowMoveParticles = CreateParticles(BURROW_MOVEMENT_PARTICLE_SYSTEM_REFERENCE, burrowDuration * .7f, transform.position);
		burrowMoveParticles.transform.localScale = Vector3.one * GetScale();
		burrowMoveParticles.transform.DOMove(targetUnburrowPosition, burrowDuration);
		
		// Set values, hide and reset.
		burrowWhenNextPossible = false;
		HasUnburrowed = false;
		CanBurrowAdditionalTime = false;
		Hide(NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO);
		DisplayShownMovementParticles(Direction.None);
	}

	private void Unburrow()
	{
		// Reset bits of the enemy unit.
		SetFacingDirection(unburrowTargetDirection);
		transform.position = targetUnburrowPosition;
		UpdateBobDirection();
		UpdateDefaultPosition();
		Reveal(NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO);
		
		// Spawn the up particles.
		burrowUpParticles = CreateParticles(BURROW_PARTICLE_SYSTEM_REFERENCE, BURROW_DOWN_DURATION, transform.position);
		burrowUpParticles.transform.localScale = Vector3.one * GetScale();
		
		// Set values and display.
		HasUnburrowed = true;
		DisplayShownMovementParticles(currentFaceDirection);
		OnUnburrowed.Invoke(this);
	}

	private ParticleSystem CreateParticles(string reference, float duration, Vector3 position)
	{
		ParticleSystem particles = resourcesManager.GetParticleSystem(reference);
		// Unity requires a particle system to be stopped before its main duration is changed,
		// hence the order of stop, set, then play.
		particles.Stop();
		ParticleSystem.MainModule particle_main = particles.main;
		particle_main.duration = duration;
		particles.Play();
		particles.transform.position = position;
		// The object is destroyed after a time taken from the particle system, so the stored
		// references can later point at destroyed objects; Unity's null comparison treats those as
		// null in Die.
		particles.gameObject.GetOrAddComponent<DestroyAfterTIme>().AssignTimeFromParticleSystem(particles);
		if (IsElite)
		{
			particles.startColor = GetEliteTraitColor();
		}
		return particles;
	}

	private void DisplayShownMovementParticles(Direction direction)
	{
		// Set down the particle active correct state.
		for (int index = 0; index < ShownMovementParticles.Count; index++)
		{
			ParticleSystem movement_particle = ShownMovementParticles[index];
			if (movement_particle == null)
			{
				continue;
			}
			// An entry is active only when its list index equals the integer value of the
			// direction, so the list must follow the Direction enum order; null entries are
			// skipped.
			movement_particle.gameObject.SetActive((int) direction == index);
			movement_particle.transform.localScale = Vector3.one * GetScale();
			if (IsElite)
			{
				movement_particle.startColor = GetEliteTraitColor();
			}
		}
	}

	public override void Die(bool self_inflicted)
	{
		base.Die(self_inflicted);
		// Removes any burrow particles that are still alive so they do not outlive the unit.
		if (burrowDownParticles != null)
		{
			Destroy(burrowDownParticles.gameObject);
		}
		if (burrowMoveParticles != null)
		{
			Destroy(burrowMoveParticles.gameObject);
		}
		if (burrowUpParticles != null)
		{
			Destroy(burrowUpParticles.gameObject);
		}
	}
}
