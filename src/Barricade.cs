/*
 * A stationary obstacle that is effectively unkillable. Its speed, bobbing, damage and experience
 * are zero and its health is 100000. It takes no status effects or healing and shows no damage.
 * Awake sets its weight from the player's class and pushes the shield threshold out of reach.
 * Start turns it to match its travel direction. Update raises the run's offscreen event once, when
 * it first leaves the screen.
 */
using DG.Tweening;
using UnityEngine;

public class Barricade : EnemyUnit
{
    private float baseWeight;
    /// <summary>
    /// Latch so the offscreen event fires a single time even though the barricade stays offscreen
    /// across many frames.
    /// </summary>
    private bool barricadeOffscreenProcced;

    private const float ROTATION_OFFSET = 90.0f;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.None;
    public override float BaseMovementSpeed => 0;
    protected override float absoluteMinimumSpeed => 0;
    public override float BaseBobSpeed => 0;
    public override int BaseCollisionDamage => 0;

    public override int BaseExperienceValue => 0;
    public override int MaxHealthPoints => 100000;
    public override float BaseWeight => baseWeight;
    protected override bool ShowShieldVisual => false;
    protected override bool hasHitGlow => false;
    public override bool CanBeHealed => false;
    public override bool VisuallyTakeDamage => false;
    public override bool OrbitalAttacksAreSilent => true;
    public override string ReferenceName => "Barricade";

    protected override void Awake()
    {
        base.Awake();

        // The weight is 1 for the Summoner or Ninja class and 3 for any other class; BaseWeight
        // returns this field.
        this.baseWeight = this.runManager.CharacterClass is SummonerClass || this.runManager.CharacterClass is NinjaClass ? 1.0f : 3.0f;

        // A shield threshold of 999999 hits is never reached in normal play; stats are refreshed
        // right after the change.
        this.HitsToShieldOverride = 999999;
        this.RefreshStats();
    }

    protected override void Update()
    {
        base.Update();

        if(!barricadeOffscreenProcced && IsOffScreen)
        {
            this.runManager.OnBarricadeIsOffscreen.Invoke();
            barricadeOffscreenProcced = true;
        }
    }

    protected override bool CanApplyStatusEffect(StatusEffect status_effect)
    {
        return false;
    }

    protected override void Start()
    {
        base.Start();
        // Adds 90 degrees to the angle looked up for the travel direction, then rotates around z.
        this.transform.Rotate(Vector3.forward * (InputManager.DirectionRotations[this.CurrentTravelDirection] + ROTATION_OFFSET));
    }
}
