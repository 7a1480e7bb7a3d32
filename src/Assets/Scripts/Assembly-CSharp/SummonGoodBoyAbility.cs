/*
 * A ghost-puppy summon whose helpers are not destroyed when they die. They are hidden and made
 * non-colliding, then re-enabled after 3 seconds. A counter caps the ability at 20 puppies fired
 * through FireProjectile. The counter resets when a night or the run completes. The description
 * and reference text switch between gamepad and mouse wording.
 */
using System.Collections.Generic;

public class SummonGoodBoyAbility : SummonAbility
{
    /// <summary>
    /// The same values are written as literals in Description, ProjectileSpeed, HelperSize,
    /// CanUseAbility and OnAttackDied.
    /// </summary>
    private const float SPEED_MULTIPLIER = 1.5f;
    private const float SIZE_MULTIPLIER = 0.75f;
    private const float RESPAWN_TIME = 3f;
    private const int MAXIMUM_GOOD_BOYS_ALLOWED = 20;

    /// <summary>
    /// Counts puppies fired through FireProjectile since the last night or run completion.
    /// CanUseAbility refuses once it reaches 20.
    /// </summary>
    private int goodBoysAdded;

    public override string ReferenceName => "Good Boy";
    public override string Description
    {
        get
        {
            string value = base.Description + ", Ghost Puppies return to you after " + 3f.ToString() + " seconds instead of dying (Maximum " + 20.ToString() + ")";
            if (InputManager.GamepadInputEnabled)
            {
                value += StringUtility.FormatTextToReferenceStyle("Press the Left Stick in to Pet!");
            }
            else
            {
                value += StringUtility.FormatTextToReferenceStyle("Click on him to Pet!");
            }
            return value;
        }
    }

    protected override string GetSuffix() => string.Format(base.GetSuffix(), 3f, 20);

    protected override string GetLocalizedReference()
    {
        if (InputManager.GamepadInputEnabled)
        {
            return Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-SummonGoodBoy-GamepadReference");
        }

        return base.GetLocalizedReference();
    }

    public override int BaseCost => 20;
    public override float BaseCooldown => 45f;
    public override string HelperReference => "GoodBoyHelper";
    protected override int BaseHits => 1;
    public override string EnemyReference => "Googly";
    public override string DisplayReference => "Ghost Puppy";
    public override float ProjectileSpeed => base.ProjectileSpeed * 1.5f;
    public override float HelperSize => base.HelperSize * 0.75f;
    public override bool CanUseAbility => base.CanUseAbility && goodBoysAdded < 20;

    public const string PETTABLE_TAG = "Pettable";
    public override List<string> GetTagsToAdd()
    {
        List<string> result = new List<string>();
        result.Add(PETTABLE_TAG);
        return result;
    }

    public Bullet ForceFireProjectile(Direction direction)
    {
        return base.FireProjectile(direction);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }

        bullet.DestroyOnDie = false;
        bullet.OnAttackDied.AddListener(OnAttackDied);
        // The night listener is only added on the first summon since a reset. OnDayOrRunComplete
        // removes it, so at most one subscription is active.
        if (goodBoysAdded == 0)
        {
            levelManager.OnNightComplete.AddListener(OnDayOrRunComplete);
        }

        // Unlike the night listener, the run-complete listener is added on every summon.
        runManager.OnRunComplete.AddListener(OnDayOrRunComplete);
        goodBoysAdded++;
        return bullet;
    }

    private void OnAttackDied(Attack attack)
    {
        Helper helper = attack as Helper;
        if (helper == null)
        {
            return;
        }

        // The helper is disabled in place rather than destroyed, so the timed event below can
        // bring it back.
        helper.CreateDeathParticles();
        helper.StopMovement = true;
        helper.HideAllSprites();
        helper.ToggleCollision(false);

        var timedEvent = gameEventsManager.AddTimedEvent(3f);
        timedEvent.OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event)
        {
            // Unity's null check also catches a helper destroyed during the 3 s wait.
            if (helper == null)
            {
                return;
            }

            // The position is set to the travel-direction vector scaled by ProjectileOffset.
            // Piercing is then reset so the helper has its hits back.
            helper.transform.position = (InputManager.DirectionVectors[helper.TravelDirection] * runManager.CharacterSheet.ProjectileOffset);
            helper.ResetPiercing();
            helper.CreateDeathParticles();
            helper.gameObject.SetActive(value: true);
            helper.StopMovement = false;
            helper.ShowAllSprites();
            helper.ToggleCollision(true);
        });
    }

    /// <summary>
    /// Removing the night listener here lets the next first summon re-add it without duplicating.
    /// </summary>
    private void OnDayOrRunComplete()
    {
        goodBoysAdded = 0;
        levelManager.OnNightComplete.RemoveListener(OnDayOrRunComplete);
    }
}
