/*
 * Attack buff ability that enlarges the next few Helper summons: each buffed Helper gets more
 * hits, lower movement speed and a larger scale. Upgrade A adds a shield child object, one more
 * hit and a further slow. Upgrade B shortens the cooldown and, for 2 seconds, cuts the time
 * between attacks by half; a timed event later adds that time back. The descriptions use the
 * constant count outside InGame and the run-based count inside it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GigantifyAbility : AttackBuffAbility
{
    public const int BASE_ATTACKS_EFFECTED_COUNT = 3;

    public const int BASIC_HELPER_HEALTH_INCREASE = 10;

    public const float PROJECTILE_SPEED_REDUCTION = .25f;
    public const float BASIC_HELPER_SIZE_INCREASE = .65f;

    public const float SLOW_AND_STEADY_PROJECTILE_SPEED_DECREASE = .25f;

    public const float HELIX_SQUAD_COOLDOWN_REDUCTION = 5;
    public const float BASIC_COOLDOWN = 15;

    public const float HELIX_SQUAD_ATTACK_SPEED = 0.5f;
    public const float SUMMON_SPEED_DURATION = 2;

    private const string SHIELD_PREFAB_REFERENCE = "GlyphOfProtectionShield";
    private const float SHIELD_SCALE = 1.15f;

    public GameObject ShieldPrefab
    {
        get
        {
            return resourcesManager.GetAbilityPrefab(SHIELD_PREFAB_REFERENCE);
        }
    }

    public override string ReferenceName => "Gigantify";

    public override string Description
    {
        get
        {
            // Outside InGame the text uses the constant 3 and skips the run-based count.
            int attacks_buffed = BASE_ATTACKS_EFFECTED_COUNT;

            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                attacks_buffed = BaseNumberOfAttacksBuffed;
            }

            // The 25 here is a literal, not derived from PROJECTILE_SPEED_REDUCTION.
            string return_val = $"Your next {attacks_buffed} Basic Summons have double Maximum Health Points and move {25}% slower";

            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    return_val += $"\n\n<b>[{UpgradeAName}]</b> Snails also gain Shields, -{PROJECTILE_SPEED_REDUCTION} Basic Summon Speed";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    return_val += $"\n\n<b>[{UpgradeBName}]</b> -{HELIX_SQUAD_COOLDOWN_REDUCTION}s cooldown, gain {HELIX_SQUAD_ATTACK_SPEED * 100}% Summon Speed for {SUMMON_SPEED_DURATION}s";
                }
            }

            return return_val;
        }
    }

    protected override string GetLocalizedDescription()
    {
        int attacks_buffed = BASE_ATTACKS_EFFECTED_COUNT;

        if (gameFlowManager.CurrentGameState == GameState.InGame)
        {
            attacks_buffed = BaseNumberOfAttacksBuffed;
        }

        // The 25f is the same literal as in Description.
        return string.Format(base.GetLocalizedDescription(), attacks_buffed, 25f);
    }

    protected override string GetUpgradeAShortDescription()
    {
        return string.Format(base.GetUpgradeAShortDescription(), PROJECTILE_SPEED_REDUCTION);
    }

    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(base.GetUpgradeBShortDescription(), HELIX_SQUAD_COOLDOWN_REDUCTION, HELIX_SQUAD_ATTACK_SPEED * 100, SUMMON_SPEED_DURATION);
    }

    public override string UpgradeADescription
    {
        get
        {
            return string.Format(base.UpgradeADescription, 25f);
        }
    }

    public override string UpgradeBDescription
    {
        get
        {
            return string.Format(base.UpgradeBDescription, HELIX_SQUAD_COOLDOWN_REDUCTION, HELIX_SQUAD_ATTACK_SPEED * 100, SUMMON_SPEED_DURATION);
        }
    }

    /// <summary>
    /// For example, 2 bonus helpers from abilities gives 3 + 2 = 5 buffed summons.
    /// </summary>
    public override int BaseNumberOfAttacksBuffed
    {
        get
        {
            int bonus_count = 0;

            if (runManager != null)
            {
                bonus_count += runManager.CharacterSheet.BonusHelpersFromAbilities;
            }

            return BASE_ATTACKS_EFFECTED_COUNT + bonus_count;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            if (runManager != null && runManager.CharacterSheet.HasAbilityUpgradeB)
            {
                // 15 / 1.5 = 10 seconds, which matches the 5-second reduction stated by
                // HELIX_SQUAD_COOLDOWN_REDUCTION.
                return BASIC_COOLDOWN / 1.5f;
       
            }

            return BASIC_COOLDOWN;
        }
    }

    /// <summary>
    /// The cost reuses this constant's value, so it is 10.
    /// </summary>
    public override int BaseCost => BASIC_HELPER_HEALTH_INCREASE;

    public override bool ResetAttackTimer => false;

    protected override void OnBuffedAttackMade(Bullet attack)
    {
        base.OnBuffedAttackMade(attack);

        // Only Helper bullets can be enlarged; any other bullet logs an error and returns after
        // the base handler has already run.
        Helper helper = attack as Helper;

        if (helper == null) 
        {
            Debug.LogError("Non-helper gigantify attacks are now supported.");

            return;
        }

        // Hits become 2 × BaseHits + 1, so 1 base hit becomes 3.
        helper.BaseHits += (helper.BaseHits + 1);

        float speed_reduction_ratio = PROJECTILE_SPEED_REDUCTION;
           
        if (runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            // With upgrade A the slow rises from 0.25 to 0.5, and a Helper that started at 1 hit
            // ends with 4.
            speed_reduction_ratio += .25f;
            helper.BaseHits++;

            // The shield sits at the helper's position, is parented to it and scaled to 1.15, and
            // is listed in ObjectsToDestroyOnPierce.
            GameObject return_val = UnityEngine.Object.Instantiate(ShieldPrefab);
            return_val.transform.position = helper.transform.position;
            return_val.transform.SetParent(helper.transform);
            return_val.transform.localScale = Vector3.one * SHIELD_SCALE;

            helper.ObjectsToDestroyOnPierce.Add(return_val);
        }
       
        // The slow is taken from current speed: at speed 4, 0.25 removes 1 (leaving 3), and 0.5
        // removes 2.
        float added_speed = helper.MovementSpeed * speed_reduction_ratio;

        helper.AddMovementSpeed(-added_speed);

        // The size is set from the current x scale, so a scale of 1 becomes 1.65.
        helper.SetSizeOverride(helper.transform.localScale.x * (1 + BASIC_HELPER_SIZE_INCREASE));
    }

    protected override void OnBuffAdded()
    {
        base.OnBuffAdded();

        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            // The boost never stacks: the first cast removes half of TimeBetweenAttacks (1.0
            // becomes 0.5, with 0.5 stored), and a recast during the window only extends the
            // timer.
            if (attackSpeedTimedEvent == null)
            {
                timeBetweenAttacksRemoved = runManager.CharacterSheet.TimeBetweenAttacks * HELIX_SQUAD_ATTACK_SPEED;
                runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenAttacksRemoved;

                attackSpeedTimedEvent = gameEventsManager.AddTimedEvent(SUMMON_SPEED_DURATION);
                attackSpeedTimedEvent.OnTimedEventEnded.AddListener(OnAttackSpeedEventEnded);
            }
            else
            {
                attackSpeedTimedEvent.ResetDuration(SUMMON_SPEED_DURATION);
            }                   
        }
    }

    /// <summary>
    /// The exact amount taken from TimeBetweenAttacks, kept so it can be added back when the boost
    /// ends.
    /// </summary>
    private float timeBetweenAttacksRemoved;
    private TimedEvent attackSpeedTimedEvent;
    private void OnAttackSpeedEventEnded(TimedEvent timed_event)
    {
        // Adding back the stored amount, rather than setting a value, keeps any other changes made
        // to TimeBetweenAttacks during the boost.
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
        timeBetweenAttacksRemoved = 0;

        attackSpeedTimedEvent = null;
    }
}
