/*
 * Runs a Summoner challenge in which the player cannot steer and fires automatically. Max health
 * is 75, and the player is killed 90 seconds after each night begins. A chain of timed events adds
 * a SummonRandomEnemyAbility to the player every 2.5 seconds. After every one to three basic
 * attacks, the aim direction snaps to the closest enemy and one of four summon abilities fires
 * from that direction. The summon pick rerolls until it differs from the previous pick.
 * OnAttackFired uses state shared through three fields: the attack counter, the target count for
 * the next snap and the last ability index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DetnelatChallenge : ChallengeData
{
    private List<DirectionalAbility> enemySummonAbilities;
    public int MIN_ATTACKS_BETWEEN_DIRECTION_CHANGE = 1;
    public int MAX_ATTACKS_BETWEEN_DIRECTION_CHANGE = 4;
    private const float NIGHT_DURATION = 91f;
    private const float GRACE_TIME = 1f;
    private const float TIME_BETWEEN_ENEMY_SPAWN_ABILITY_ADDITIONS = 2.5f;
    private const float SUMMON_ABILITY_USE_PROBABILITY = 1f;

    public override string ClassReference => typeof(SummonerClass).ToString();
    public override string IconReference => "ChangeOfHeart";
    public override int MasteryCompletionRequirement { get => 5; }

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new SkeletonKeyTalent();
    }

    private GameEventsManager gameEventsManager;

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        gameEventsManager = Manager.Get<GameEventsManager>();

        runManager.CharacterSheet.ResetChargesOnNightEnd = false;
        runManager.CharacterSheet.AbsoluteMinimumAbilityCost = 0;
        runManager.CharacterSheet.MaxHealthPoints = 75;
        runManager.CharacterSheet.IsDetnelatChallenge = true;
        runManager.PlayerInstance.AutoFireOverrideForceEnabled = true;

        inputManager = Manager.Get<InputManager>();
        inputManager.DirectionalInputDisabled = true;

        // A 100000-second spawn interval pushes normal spawning far past the 91-second night,
        // leaving the added summon abilities as the source of enemies.
        levelManager.BaseTimeBetweenEnemySpawns = 100000;
        levelManager.CurrentEnemyBonusSpeedRatio += 1;
        levelManager.TimePerDay = NIGHT_DURATION;
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        talentManager.DefaultTalentTypeOverride = typeof(HealthUpTalent);
        Manager.Get<CombatManager>().OnAttackFired.AddListener(OnAttackFired);

        // Starts the first ability-addition chain after half the grace time (0.5 s).
        gameEventsManager.AddTimedEvent(GRACE_TIME / 2).OnTimedEventEnded.AddListener(OnAddRandomSummonEnemyTimedEventEnded);
        // Sets the first target count before any basic attack is counted.
        GenerateNewAttackBetweenDirectionChange();
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
            return;

        // Kills the player 90 seconds (91 − 1) into the night.
        gameEventsManager.AddTimedEvent(NIGHT_DURATION - GRACE_TIME).OnTimedEventEnded.AddListener(OnNightOverEventEnded);
        // Each night start begins another 2.5-second chain, which runs alongside any chain already
        // going.
        TryAddRandomEnemySummonAbilityAfterTime();
    }

    private void TryAddRandomEnemySummonAbilityAfterTime()
    {
        gameEventsManager.AddTimedEvent(TIME_BETWEEN_ENEMY_SPAWN_ABILITY_ADDITIONS).OnTimedEventEnded.AddListener(OnAddRandomSummonEnemyTimedEventEnded);
    }

    private void OnAddRandomSummonEnemyTimedEventEnded(TimedEvent timed_event)
    {
        // Schedules the next addition before adding the ability, so the chain continues
        // indefinitely.
        TryAddRandomEnemySummonAbilityAfterTime();

        AddRandomSummonEnemyAbility();
    }

    private void AddRandomSummonEnemyAbility()
    {
        var ability = new SummonRandomEnemyAbility();

        runManager.AddAbility(ability);
    }

    private void OnNightOverEventEnded(TimedEvent timed_event)
    {
        runManager.KillPlayer();
    }

    private void OnAttackFired(Attack attack)
    {
        if (!attack.IsBasicAttack)
            return;

        // Only basic attacks advance the counter toward a direction change.
        attacksSinceDirectionChange++;

        if (attacksSinceDirectionChange < nextAttackSinceDirectionChange)
            return;

        GenerateNewAttackBetweenDirectionChange();

        var new_pos = inputManager.GetDirectionOfClosestEnemyToPlayer();

        // Overrides the aim direction with the closest enemy's direction, then restarts the count
        // for the new target.
        inputManager.OverrideDirection = new_pos;
        attacksSinceDirectionChange = 0;

        // The ability use is deferred to a zero-length timed event instead of running inside the
        // attack-fired callback.
        if (UnityEngine.Random.value < SUMMON_ABILITY_USE_PROBABILITY)
            gameEventsManager.AddTimedEvent(0).OnTimedEventEnded.AddListener(OnAbilityUseTimedEventEnded);
    }

    private void OnAbilityUseTimedEventEnded(TimedEvent timed_event)
    {
        GetRandomAbilityUse();
        // Fires the chosen summon from whatever OverrideDirection holds when the event ends.
        enemySummonAbilities[mostRecentAbilityUseIndex].ForceUseFromDirection(inputManager.OverrideDirection);
    }

    private void GetRandomAbilityUse()
    {
        var new_choice = -1;

        // Rerolls until the index differs from the last one, so with four abilities the same
        // summon never fires twice in a row.
        while (new_choice < 0 || new_choice == mostRecentAbilityUseIndex)
        {
            new_choice = UnityEngine.Random.Range(0, enemySummonAbilities.Count);
        }

        mostRecentAbilityUseIndex = new_choice;
    }

    private void GenerateNewAttackBetweenDirectionChange()
    {
        // The integer Random.Range excludes its upper bound, so each target count is 1, 2 or 3
        // attacks.
        nextAttackSinceDirectionChange = UnityEngine.Random.Range(MIN_ATTACKS_BETWEEN_DIRECTION_CHANGE, MAX_ATTACKS_BETWEEN_DIRECTION_CHANGE);
    }

    private InputManager inputManager;
    private int attacksSinceDirectionChange;
    private int nextAttackSinceDirectionChange;
    private int mostRecentAbilityUseIndex;

    public DetnelatChallenge() : base()
    {
        this.enemySummonAbilities = new List<DirectionalAbility>
        {
            new SummonGooglyAbility(),
            new SummonLorgeAbility(),
            new SummonSkelebobAbility(),
            new SummonMonchAbility()
        };
        // −1 matches no index, so the first pick accepts any ability.
        mostRecentAbilityUseIndex = -1;
    }
}
