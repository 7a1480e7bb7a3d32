/*
 * A tree enemy that speeds up as it loses health and regenerates while hurt. Update starts a
 * regeneration timer once health falls below the maximum and cancels it at full health. It heals
 * 10 points each time more than 3 seconds pass. All of this is skipped during a death sequence,
 * while abilities are disabled or while the unit is burning.
 */
using UnityEngine;

public class Tronk : TreeEnemyUnit
{
    // Public variables.
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Hard;
    public override string LongDescription => string.Format(base.LongDescription, HEALTH_POINTS_TO_REGEN, TIME_BETWEEN_REGENERATION);
    /// <summary>
    /// Speed is a lerp from max to min by the squared health ratio: at full health it is 0.5; at
    /// half health t = 0.25 gives 0.875; at zero health it reaches the max of 1, or 2 with
    /// TrickOrTreet.
    /// </summary>
    public override float BaseMovementSpeed => runManager == null ? MIN_MOVEMENT_SPEED : Mathf.Lerp(maxMovementSpeed, MIN_MOVEMENT_SPEED, CurrentHealthRatio * CurrentHealthRatio);
    public override Vector3 HealthBarOffset => new Vector3(0f, 1.15f, 0f);
    private float maxMovementSpeed => levelManager.HasTrickOrTreet ? MAX_MOVEMENT_SPEED * 2f : MAX_MOVEMENT_SPEED;
    public override int BaseCollisionDamage => 5;
    public override int BaseExperienceValue => 6;
    public override int MaxHealthPoints => 43;
    public override float BaseBobSpeed => 0.1f;
    public override float BobOffset => 0.15f;
    public override float BaseWeight => 2f;
    
    // Private variables.
    private float lastRegenerationTick = -1f;
    private const float MAX_MOVEMENT_SPEED = 1f, MIN_MOVEMENT_SPEED = .5f;
    public const int HEALTH_POINTS_TO_REGEN = 10;
    public const float TIME_BETWEEN_REGENERATION = 3f;

    protected override void Update()
    {
        base.Update();
        if (gameSequenceManager.CurrentSequence != null && gameSequenceManager.CurrentSequence is DeathSequence)
        {
            return;
        }
        
        if (!UnableToUseAbilities)
        {
            // While the unit is burning the timer is neither started nor reset, so a heal can fire
            // as soon as burning ends if more than 3 s have passed since the last tick.
            if (!CurrentStatusEffects.Exists(s => s is BurningStatusEffect))
            {
                // Init regen if possible.
                if (CurrentHealthPoints < EffectiveMaxHealthPoints && lastRegenerationTick < 0f)
                {
                    lastRegenerationTick = Time.time;
                }
			
                // Cancel regen if can't.
                if (CurrentHealthPoints >= EffectiveMaxHealthPoints && lastRegenerationTick >= 0f)
                {
                    lastRegenerationTick = -1f;
                }
		
                // Do regen.
                if (lastRegenerationTick >= 0f && Time.time - lastRegenerationTick > TIME_BETWEEN_REGENERATION)
                {
                    Regenerate();
                }
            }
        }

    }

    private void Regenerate()
    {
        Heal(HEALTH_POINTS_TO_REGEN);
        // Restarting the tick here spaces heals by TIME_BETWEEN_REGENERATION; the next Update
        // clears the timer if health is back to full.
        lastRegenerationTick = Time.time;
    }
}
