/*
 * A jumping enemy limited to East and West that becomes enraged when it is within about 4 units of
 * the player and is not mid-jump. While enraged it stops moving and bobbing, switches animator
 * controller and raises OnEnraged. It also emits a silent nova each second that gives other
 * enemies it reaches a HyperStatusEffect. Rage ends when the player moves past the threshold or
 * the enraged time exceeds MaxEnrageTime. That time is never reset, so once it is used up the
 * Squisher cannot enrage again. Its shadow follows it as a separate object and is destroyed on
 * death.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Squisher : EnemyUnit
{
    private const string JUMP_ANIMATION_ID = "Jumping";

    private const float BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE = 4.0f;
    private const float DISTANCE_FROM_PLAYER_FOR_ENRAGE_VARIANCE = 0.25f;

    public AnimatorOverrideController EnragedAnimatorController;
    public GameObject Shadow;

    /// <summary>
    /// Saved in Awake so DeEnrage can restore the controller the prefab started with.
    /// </summary>
    private RuntimeAnimatorController defaultAnimatorController;
    /// <summary>
    /// A per-instance threshold, so a group of Squishers does not all enrage at exactly the same
    /// distance.
    /// </summary>
    private float DistanceFromPlayerForEnrage;
    private bool enraged;
    /// <summary>
    /// Total seconds spent enraged over the whole life. It only grows, and only in frames where
    /// abilities can be used.
    /// </summary>
    private float timeSpentEnraged;
    private float lastNovaPulse;

    public UnityEvent OnEnraged = new UnityEvent();

    private const float BASE_TIME_ENRAGED = 5.0f;
    public float MaxEnrageTime = BASE_TIME_ENRAGED;

    protected float BASE_NOVA_RADIUS = 1.5f;
    protected float NOVA_EXPANSION_TIME = 1.5f;
    private const float TIME_BETWEEN_NOVA_PULSES = 1.0f;

    private const string PARTICLE_SYSTEM_REFERENCE = "SpeedNovaParticles";

    protected override bool canChangeSortingLayer => base.canChangeSortingLayer && !this.sortingOrderInitialised;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Medium;
    public override string LongDescription => string.Format(base.LongDescription, BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE.ToString("0.0"), 40, this.MaxEnrageTime);
    /// <summary>
    /// Zero while enraged. absoluteMinimumSpeed also returns 0 then, instead of the base minimum.
    /// </summary>
    public override float BaseMovementSpeed => !this.enraged ? 1.0f : 0.0f;
    public override List<Direction> ValidDirections
    {
        get
        {
            var directions = new List<Direction>();
            directions.Add(Direction.East);
            directions.Add(Direction.West);
            return directions;
        }
    }

    public override Vector3 HealthBarOffset => new Vector3(0.15f, 0.3f, 0.0f);

    public override int BaseCollisionDamage => 5;

    public override int BaseExperienceValue => 5;

    public override int MaxHealthPoints => 12;

    protected override float absoluteMinimumSpeed
    {
        get
        {
            if (!this.enraged)
                return base.absoluteMinimumSpeed;
            else
                return 0.0f;
        }
    }

    public override float BobOffset
    {
        get
        {
            if (!this.enraged)
                return 0.4f;
            else
                return 0;
        }
    }

    public override float BaseBobSpeed
    {
        get
        {
            if (!this.enraged)
                return 0.65f;
            else
                return 0;
        }
    }

    public override bool JumpStyleBobbing => true;
    public override bool UseTrueKnockback => !this.enraged;

    protected override void Awake()
    {
        base.Awake();
        this.defaultAnimatorController = this.Animator.runtimeAnimatorController;
        // Gives 4.0 plus a value between -0.125 and 0.125, for example 3.9 or 4.1.
        this.DistanceFromPlayerForEnrage = BASE_DISTANCE_FROM_PLAYER_FOR_ENRAGE + UnityEngine.Random.Range(-DISTANCE_FROM_PLAYER_FOR_ENRAGE_VARIANCE / 2f, DISTANCE_FROM_PLAYER_FOR_ENRAGE_VARIANCE / 2f);
    }

    protected override void Start()
    {
        base.Start();

        //Child the shadow to the Grid
        this.Shadow.transform.SetParent(this.transform.parent);
    }

    public override void Die(bool self_inflicted)
    {
        base.Die(self_inflicted);

        //Destroy the Shadow
        Destroy(this.Shadow);
    }

    protected override void Update()
    {
        base.Update();

        float distance_from_player = this.DistanceFromPlayerForEnrage;

        bool too_long_enraged = this.timeSpentEnraged > this.MaxEnrageTime;

        // Enrages only when rage time remains, the player is within the threshold, it is not
        // already enraged, and IsJumping is false.
        if (!too_long_enraged && this.DistanceFromPlayer <= distance_from_player && !enraged && !IsJumping())
        {
            Enrage();
        }
        else if (too_long_enraged || this.DistanceFromPlayer > distance_from_player)
        {
            // Leaving the threshold, or passing MaxEnrageTime (5 s by default), ends the rage.
            if (this.enraged)
            {
                DeEnrage();
            }
        }

        // Both the nova timer and the rage clock pause while UnableToUseAbilities is set.
        if (this.enraged && !this.UnableToUseAbilities)
        {
            if (Time.time - this.lastNovaPulse > TIME_BETWEEN_NOVA_PULSES)
            {
                PulseNova();
            }
            this.timeSpentEnraged += Time.deltaTime;
        }

        if (this.Shadow != null) 
        {
            float shadow_offset = this.currentFaceDirection == Direction.East ? -0.027f : 0.027f;
            this.Shadow.transform.position = new Vector3(this.transform.position.x + shadow_offset, this.Shadow.transform.position.y, this.transform.position.z);
        }
    }

    private bool IsJumping()
    {
        // The phase is spawnTime plus bobProgress. PingPong bounces it between 0 and BobOffset,
        // and the parity of how many BobOffset lengths have passed picks the segment. Every odd
        // segment counts as jumping. An even segment counts only while the PingPong value is above
        // CHROMATIC_ELITE_TRAIT_SPEED_RATIO. For example, with BobOffset 0.4 and phase 0.5 the
        // segment index is 1, so it is jumping.
        var sinus = Mathf.PingPong(this.spawnTime + this.bobProgress, this.BobOffset);
        var isUp = Mathf.FloorToInt((this.spawnTime + this.bobProgress) / this.BobOffset) % 2 == 0;
        return !isUp || isUp && sinus > CHROMATIC_ELITE_TRAIT_SPEED_RATIO;
    }

    protected override void UpdateMovement()
    {
        base.UpdateMovement();
        // The Jumping flag is refreshed on every movement update, including while enraged.
        Animator.SetBool(JUMP_ANIMATION_ID, IsJumping());
    }

    private void Enrage()
    {
        this.enraged = true;
        this.Animator.runtimeAnimatorController = this.EnragedAnimatorController;
        this.SetFacingDirection(this.currentFaceDirection);
        this.OnEnraged.Invoke();
    }

    private void DeEnrage()
    {
        this.enraged = false;
        this.Animator.runtimeAnimatorController = this.defaultAnimatorController;
        this.SetFacingDirection(this.currentFaceDirection);
    }

    protected ParticleSystem GetNovaInstance()
    {
        return this.resourcesManager.GetParticleSystem(PARTICLE_SYSTEM_REFERENCE, destroy_after_time: true);
    }

    private void PulseNova()
    {
        // If either the per-frame attack limit or the nova limit refuses, nothing is created and
        // lastNovaPulse is left unchanged, so the pulse is retried on the next frame.
        if (!CombatManager.CanAddMoreAttacksThisFrame)
            return;

        if (!this.combatManager.CanAddMoreNovas())
            return;

        this.lastNovaPulse = Time.time;
        ParticleSystem particles = GetNovaInstance();
        if (this.IsElite)
        {
            particles.startColor = this.GetEliteTraitColor();
        }

        GameObject particle_gameobject = particles.gameObject;
        particle_gameobject.transform.position = this.transform.position;

        var nova = particle_gameobject.gameObject.AddComponent<Nova>();
        nova.IsSilent = true;

        // Only the visual is scaled by the Squisher's own scale; the radius passed to Fire stays
        // BASE_NOVA_RADIUS.
        nova.transform.localScale *= this.GetScale();

        // Radius 1.5, expanding over 1.5 s. The hit listener and the knockback setting are
        // attached right after firing.
        nova.Fire(this.transform.position, BASE_NOVA_RADIUS, NOVA_EXPANSION_TIME, 0);
        nova.OnAttackCollided.AddListener(OnUnitHitBySpeedNova);
        nova.KnockbackDisabled = true;
    }

    private void OnUnitHitBySpeedNova(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit enemy)
        {
            // Skips the Squisher itself so that only other enemies gain the effect, with a new
            // HyperStatusEffect for each hit.
            if (enemy != this)
            {
                HyperStatusEffect hyperStatusEffect = new HyperStatusEffect();
                enemy.TryAddStatusEffect(hyperStatusEffect);
            }
        }
        else
            Debug.LogError($"Trying to slow a non-enemy?");
    }
}
