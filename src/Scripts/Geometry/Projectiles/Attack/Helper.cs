/*
 * Helper is a Bullet that registers with the combat manager on Awake and dies instantly when the
 * level enters PostDay. Start turns BaseHits plus character-sheet bonuses into its pierce
 * allowance and scales its size and speed. Fire replaces the bullet's range with a fixed distance
 * for each direction. Each counted hit starts a knockback tween that overrides normal movement.
 * ReduceTimesPierced and ResetPiercing restore hits and show healing particles.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Helper : Bullet
{
    public Ability OwningAbility;
    [System.NonSerialized]
    public EnemyUnit EnemyBasis;
    public int BaseHits;
    public Animator Animator;
    public bool Spectral;
    public bool FearOnHit;
    public bool RollWhenMovingEastOrWest;
    public float BaseScale;
    /// <summary>
    /// Every touched enemy is recorded. For Spectral helpers this list blocks repeat contacts with
    /// the same enemy.
    /// </summary>
    private List<EnemyUnit> enemiesKnockedBack = new List<EnemyUnit>();
    public float KnockbackFromHitRatio = 1;
    public List<GameObject> ObjectsToDestroyOnPierce = new List<GameObject>();
    private float lastAffectionResponse = -1;
    private const float AFFECTION_RESPONSE_COOLDOWN = 1f;
    public const int HEALTH_PER_HIT = 5;

    private ResourcesManager resourcesManager;

    public bool IsGhostPuppyBasicAttack;

    private Knockback currentKnockback;
    protected override void Awake()
    {
        base.Awake();

        Animator = GetComponent<Animator>();

        Manager.Get<LevelManager>().OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);

        resourcesManager = Manager.Get<ResourcesManager>();

        CanHitSameTargetMultipleTimes = true;

        // Captured in Awake before Start grows the helper. ApplySizeIncrease measures its cap
        // against this value.
        BaseScale = transform.localScale.x;

        combatManager.AddHelper(this);

        // Matches by object name, so only instances whose name contains SummonerAmmo can become
        // ghost puppies.
        if (name.Contains("SummonerAmmo") && runManager.CharacterSheet.BasicAttacksAreGhostPuppies)
        {
            Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController("GhostPuppy");
            IsGhostPuppyBasicAttack = true;
        }
    }
    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if(level_phase== LevelPhase.PostDay)
        {
            DieInstant();
        }
    }
    protected override void Start()
    {
        int additional_hits = 0;

        float scale_increase = 0;

        if(IsAbility)
        {
            // For example, BaseHits 2, ratio 0.5 and flat bonus 1 give ceil(3 x 0.5) + 1 = 3 extra
            // hits, so piercing is 5. The ratio also adds up to 0.25 to the scale.
            additional_hits = Mathf.CeilToInt((BaseHits + 1) * runManager.CharacterSheet.BonusHitsOnAbilityHelpersRatio) + runManager.CharacterSheet.BonusHitsOnAbilityHelpers;
            scale_increase = Mathf.Clamp(runManager.CharacterSheet.BonusHitsOnAbilityHelpersRatio, 0, .25f);
        }
        else if(IsBasicAttack)
        {
            additional_hits = Mathf.CeilToInt((BaseHits + 1) * runManager.CharacterSheet.BonusHitsOnBasicHelpersRatio) + runManager.CharacterSheet.BonusHitsOnBasicHelpers;
            scale_increase = Mathf.Clamp(runManager.CharacterSheet.BonusHitsOnBasicHelpersRatio, 0, .25f);
        }
        SetPiercing(BaseHits + additional_hits);

        if (IsGhostPuppyBasicAttack)
        {
            SetSizeOverride(.35f);
        }

        // The scale bonus is multiplied by SizeOverride, so a ghost puppy at 0.35 grows
        // proportionally less.
        transform.localScale += Vector3.one * scale_increase * SizeOverride;

        baseMovementSpeed *= runManager.CharacterSheet.HelperMovementSpeedRatio;

        SetColliderStretchSetting(ColliderStretchSetting.ForDirection);

        combatManager.OnHelperInitialised.Invoke(this);
    }
    protected override void Move()
    {
        base.Move();

        if (!RollWhenMovingEastOrWest)
        {
            return;
        }
        if (TravelDirection != Direction.East && TravelDirection != Direction.West)
        {
            return;
        }
        // Rolling turns off bobbing for east and west travel. The roll is 180 degrees per second,
        // negative when heading east.
        BobSpeed = 0;
        BobOffset = 0;

        float rotation_multiplier = TravelDirection == Direction.East ? -1f : 1f;
        transform.Rotate(Vector3.forward, 180 * rotation_multiplier * Time.deltaTime);
    }
    protected override bool UnitCountsAsPierce(Unit u)
    {
        if(!base.UnitCountsAsPierce(u))
        {
            return false;
        }

        EnemyUnit enemy = u as EnemyUnit;
        // Enemies that deal no damage to helpers do not use up a hit.
        if(enemy != null && !enemy.DealsDamageToHelpers)
        {
            return false;
        }

        return true;
    }
    public override void ReduceTimesPierced(int reduction)
    {
        base.ReduceTimesPierced(reduction);
        ShowHealingParticles();
    }
    public override void ResetPiercing()
    {
        base.ResetPiercing();
        ShowHealingParticles();
    }
    private void ShowHealingParticles()
    {
       ParticleSystem healing_particles =  resourcesManager.GetParticleSystem("HealingParticles", true);
        healing_particles.transform.SetParent(transform);
        healing_particles.transform.localScale = Vector3.one;
        healing_particles.transform.position = transform.position;
    }
    public void ApplySizeIncrease(float size_increase)
    {
        // The limit is 1.5 minus the current scale ratio. With BaseScale 1 and a current scale of
        // 1.4, a 0.3 request adds only 0.1.
        size_increase = Mathf.Min(1.5f - (transform.localScale.x / BaseScale), size_increase);
        
        transform.localScale += Vector3.one * size_increase;
    }
    public override void OnUnitCollision(Unit u, Vector3 collision_point)
    {

        EnemyUnit asEnemy = null;
        if(u is EnemyUnit)
        {
            asEnemy = (EnemyUnit)u;
            if (Spectral)
            {
                // Spectral helpers ignore enemies they have already touched, so each enemy is hit
                // only once.
                if(enemiesKnockedBack.Contains(asEnemy))
                {
                    return;
                }
            }
            enemiesKnockedBack.Add(asEnemy);
        }

        base.OnUnitCollision(u, collision_point);

        // Fear applies only to enemies that accept hits from this direction.
        if (asEnemy != null && FearOnHit && u.CanBeHitFromDirection(TravelDirection))
        {
            asEnemy.TryAddStatusEffect(new FearedStatusEffect());
        }
    }
    public override void Fire(Direction direction, Vector2 position, float _range, float speed, int bonus_damage)
    {
        base.Fire(direction, position, _range, speed, bonus_damage);

        // The player's range is used only for directions outside the four cases. The cardinal
        // directions use fixed distances.
        float player_range = runManager.PlayerInstance.Range;

        switch (direction)
        {
            case Direction.North:
                player_range = 4.25f;
                break;
            case Direction.South:
                player_range = 5.25f;
                break;
            case Direction.East:
                player_range = 6.75f;
                break;
            case Direction.West:
                player_range = 6.75f;
                break;
        }
        SetRange(player_range);

        RefreshAnimator();
    }
    public void SetAnimationController(RuntimeAnimatorController animation_controller)
    {
        Animator.runtimeAnimatorController = animation_controller;
        RefreshAnimator();
    }
    private void RefreshAnimator()
    {
        if (Animator)
        {
            // The Animator receives the direction's integer value.
            Animator.SetInteger("LookDirection", (int)TravelDirection);
        }
    }


    public override void OnPierced(Unit u)
    {
        base.OnPierced(u);

        if (Spectral)
        {
            return;
        }

        // A new hit cancels any running knockback, so only one tween drives movement at a time.
        if (currentKnockback != null)
        {
            currentKnockback.CancelKnockback();
            movementOverrideTween = null;
        }

        // Knockback strength is 0.25 scaled by KnockbackFromHitRatio. While its tween is set,
        // Bullet.Move skips normal movement until OnKnockbackTweenComplete clears it.
        currentKnockback = new Knockback(attackRigidbody, .25f * KnockbackFromHitRatio, TravelDirection, OnKnockbackTweenComplete);
        movementOverrideTween = currentKnockback.KnockbackTween;

        // The reverse loop and then Clear remove every listed object on the first counted pierce.
        for (int i = ObjectsToDestroyOnPierce.Count - 1; i >= 0; i--)
        {
            Destroy(ObjectsToDestroyOnPierce[i]);
        }
        ObjectsToDestroyOnPierce.Clear();
    }

    private void OnKnockbackTweenComplete()
    {
        movementOverrideTween = null;
    }

    protected override void DieFromCollision()
    {
        base.DieFromCollision();

        runManager.OnHelperDeathFromCollision.Invoke(this);
    }

    public override void Die()
    {
        if (DestroyOnDie)
        {
            // The helper is unregistered only when the base will really destroy it. Otherwise it
            // stays registered.
            combatManager.RemoveHelper(this);
        }
        base.Die();
    }
    public override void OnRangeReached()
    {
        base.OnRangeReached();
    }
    protected override void DieInstant()
    {
        // Also unsubscribes from level phase events, which Die does not, before the base removes
        // the object.
        combatManager.RemoveHelper(this);
        Manager.Get<LevelManager>().OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);

        enemiesKnockedBack.Clear();

        base.DieInstant();
    }
    public void RespondToAffection()
    {
        // Ignores petting within one second of the last response.
        if(Time.time - lastAffectionResponse <= AFFECTION_RESPONSE_COOLDOWN)
        {
            return;
        }
        ParticleSystem healing_particles = resourcesManager.GetParticleSystem("LoveParticles", true);
        healing_particles.transform.SetParent(transform);
        healing_particles.transform.localScale = Vector3.one;
        healing_particles.transform.position = transform.position;

        combatManager.OnHelperPetted.Invoke(this);
        lastAffectionResponse = Time.time;
    }
}
