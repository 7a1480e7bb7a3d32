/*
 * A horizontal-lane enemy that moves slowly until it is enraged, then switches to a faster speed
 * and an enraged animator controller. Update decides when to enrage in one of two modes. When
 * EnrageDrivenByPlayerDirection is set, rage follows the player's facing and can be switched back
 * off. Otherwise rage starts once the player is within range or the level has a jump scare, and
 * this class never ends it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Buster : EnemyUnit
{
    // Public variables.
    public UnitEvent OnEnrage = new UnitEvent();
    
    public bool EnrageDrivenByPlayerDirection;
    public float UnEnragedMovementSpeed = 0.75f;
    public float EnragedMovementSpeed = 2.25f;

    public AnimatorOverrideController EnragedAnimatorController;
    public AnimatorOverrideController originalAnimatorController;
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Medium;
    public override string LongDescription => string.Format(base.LongDescription, DISTANCE_FROM_PLAYER_FOR_ENRAGE.ToString("0.0"), ENRAGED_MOVEMENT_SPEED.ToString("0.0"));
    /// <summary>
    /// Switches with the enraged flag, so the two public speed fields tune the calm and enraged
    /// states independently.
    /// </summary>
    public override float BaseMovementSpeed => !enraged ? UnEnragedMovementSpeed : EnragedMovementSpeed;
    public override int BaseCollisionDamage => 5;
    public override int BaseExperienceValue => 5;
    public override int MaxHealthPoints => 8;
    /// <summary>
    /// Builds a new list on every access, which limits this unit to the East and West lanes.
    /// </summary>
    public override List<Direction> ValidDirections
    {
        get
        {
            List<Direction> valid_directions = new List<Direction>();
            valid_directions.Add(Direction.East);
            valid_directions.Add(Direction.West);
            return valid_directions;
        }
    }

    public override float BobOffset => SPEEDY_ELITE_TRAIT_SPEED_RATIO;
    public override float BaseBobSpeed => SPEEDY_ELITE_TRAIT_SPEED_RATIO;
    
    // Private variables.
    private const float ENRAGED_MOVEMENT_SPEED = 2.25f;
    private bool enraged;
    private const float DISTANCE_FROM_PLAYER_FOR_ENRAGE = 4f;
    private bool shouldEnrage => levelManager.HasJumpScare || DistanceFromPlayer <= DISTANCE_FROM_PLAYER_FOR_ENRAGE;

    protected override void Update()
    {
        base.Update();   
        // If driven by player dir.
        if (EnrageDrivenByPlayerDirection)
        {
            // Example: while travelling West, the unit stays calm only while the player faces
            // East, because the opposite of East is West; any other facing enrages it.
            bool player_enrage = InputManager.GetOppositeDirection(runManager.PlayerInstance.GetFacingDirection()) != CurrentTravelDirection;
            // Enrage/decrage as expected.
            if (player_enrage && !enraged)
            {
                Enrage();
            }
            if (!player_enrage && enraged)
            {
                UnEnrage();
            }
            // Returning here skips the distance check, so in this mode only the player's facing
            // controls rage.
            return;
        }
        // Otherwise if should Enrage and isn't enraged, go down.
        if (shouldEnrage && !enraged)
        {
            Enrage();
        }
    }

    private void Enrage()
    {
        enraged = true;
        // The current controller is saved so UnEnrage can restore it; the cast requires the
        // animator to hold an AnimatorOverrideController at this point.
        originalAnimatorController = (AnimatorOverrideController) Animator.runtimeAnimatorController;
        Animator.runtimeAnimatorController = EnragedAnimatorController;
        SetFacingDirection(currentFaceDirection);
        OnEnrage.Invoke(this);
    }

    private void UnEnrage()
    {
        enraged = false;
        Animator.runtimeAnimatorController = originalAnimatorController;
    }
}
