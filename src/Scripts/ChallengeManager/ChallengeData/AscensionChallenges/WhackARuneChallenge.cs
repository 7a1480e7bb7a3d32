/*
 * Replaces combat with a timed rune-striking game. Enemy spawns are pushed far beyond the
 * 41-second night, and while the night is in progress a chain of timed events spawns a random
 * sigil rune every 0.7 to 1.1 seconds in a random direction. Each strike on a live attack counts
 * toward 30; reaching 30 kills all enemies and completes the run. A rune still alive after 2.5
 * seconds is destroyed and counted as missed, and a timed event 40 seconds into the night kills
 * the player unless the run has already ended. ApplyLoadoutSettings must run first, because it
 * fetches the events manager and builds the sigil list that the night handlers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WhackARuneChallenge : ChallengeData
{
    private const float NIGHT_DURATION = 41f;
    private const float CLEAR_RUNES_GRACE_TIME = 1f;
    private const int RUNES_TO_WHACK = 30;
    private const float MIN_TIME_BETWEEN_RUNES = 0.7f;
    private const float MAX_TIME_BETWEEN_RUNES = 1.1f;
    private const float RUNE_SURVIVAL_TIME = 2.5f;

    private int currentRunesWhacked;
    public int RunesMissed;
    private CombatManager combatManager;
    private GameEventsManager gameEventsManager;
    private FloatingTextPanel floatingTextPanel;
    private List<SigilTalent> sigilTalents;
    /// <summary>
    /// Set when the run is completed, so later strikes are not counted and the night-over event
    /// does not kill the player.
    /// </summary>
    private bool runEnded;

    public override string ClassReference => "AlchemistClass";
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new SecretSigilTalent();
    }
    public override string IconReference => "InfernalSigil";
    public override int MasteryCompletionRequirement => 5;
    protected override List<string> GetNeutralLines()
    {
        List<string> lines = base.GetNeutralLines();
        // Fills the {0} placeholder in the first line with the target of 30.
        lines[0] = string.Format(lines[0], RUNES_TO_WHACK);
        return lines;
    }
    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();
        lines[0] = string.Format(lines[0], RUNES_TO_WHACK);
        return lines;
    }
    public override List<Ability> AddedAbilities => new List<Ability>
    {
        new PotionBoltAbility()
    };
    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        gameEventsManager = Manager.Get<GameEventsManager>();
        sigilTalents = new List<SigilTalent>
        {
            new GlacialSigilTalent(),
            new InfernalSigilTalent(),
            new ShockingSigilTalent()
        };
    }
    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        runEnded = false;
        runManager.CharacterSheet.AbilityCooldownRatio = 0.25f;
        runManager.CharacterSheet.ExplosionsPerRune = 1;
        runManager.CharacterSheet.IsBlinded = true;

        // If an ability already exists it is handled at once; otherwise the handler waits for the
        // first ability gained. When called directly, its RemoveListener call has nothing to
        // remove.
        if (runManager.CharacterSheet.AbilityList.Count > 0)
        {
            OnAbilityGained(runManager.CharacterSheet.AbilityList[0]);
        }
        else
        {
            runManager.OnAbilityGained.AddListener(OnAbilityGained);
        }

        combatManager = Manager.Get<CombatManager>();
        combatManager.OnAttackStruck.AddListener(OnAttackStruck);

        levelManager.TimePerDay = NIGHT_DURATION;
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        floatingTextPanel = Manager.Get<UIManager>().GetPanel<FloatingTextPanel>();

        // We don't want enemies to spawn, we just want the player to fight runes
        levelManager.BaseTimeBetweenEnemySpawns = 1e7f;

        currentRunesWhacked = 0;
        RunesMissed = 0;
    }

    /// <summary>
    /// Counts every strike on an attack that is not already dead while the run is active.
    /// </summary>
    private void OnAttackStruck(Attack attack, Attack striker)
    {
        if (attack.Dead)
        {
            return;
        }
        if (runEnded)
        {
            return;
        }
        currentRunesWhacked++;
        float runes_whacked_ratio = currentRunesWhacked / (float)RUNES_TO_WHACK;
        // The ratio is squared, so the text grows slowly at first: 15 of 30 gives 16 + 24 × 0.25 =
        // 22, and 30 of 30 gives 40.
        float font_size = Mathf.Lerp(16f, 40f, runes_whacked_ratio * runes_whacked_ratio);
        floatingTextPanel.ShowAnimatedFloatingTextAtLocation(currentRunesWhacked.ToString(), font_size, attack.transform.position, 0.8f, Color.red);

        // Uses >= together with the RunMarkedComplete check, so completion happens once even if
        // strikes continue.
        if (currentRunesWhacked >= RUNES_TO_WHACK && !runManager.RunMarkedComplete)
        {
            levelManager.KillAllEnemies();
            runManager.CompleteRun();
            runEnded = true;
        }
    }

    private void OnAbilityGained(Ability a)
    {
        // The first ability should use mageleaf
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Mageleaf;

        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            Ability ability = runManager.CharacterSheet.AbilityList[i];

            // Assigned with =, not +=, so the charge addition is always 999, however many times
            // this runs.
            ability.AbilitySpecificChargesAddition = 999;
            ability.GainCharges(999);
        }

        //Single use
        runManager.OnAbilityGained.RemoveListener(OnAbilityGained);
    }
    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
        {
            return;
        }
        // The player-killing event fires at 41 − 1 = 40 seconds, one second before the night ends.
        // A new event and rune chain start each time the night phase is entered.
        gameEventsManager.AddTimedEvent(NIGHT_DURATION - CLEAR_RUNES_GRACE_TIME).OnTimedEventEnded.AddListener(OnNightOverEventEnded);
        GenerateNextRuneEvent();
    }
    /// <summary>
    /// Each SpawnRune call schedules the next one, so the chain keeps going on its own and stops
    /// once the phase is no longer NightInProgress.
    /// </summary>
    private void GenerateNextRuneEvent()
    {
        if (levelManager.CurrentLevelPhase != LevelPhase.NightInProgress)
        {
            return;
        }
        float time_until_next_rune = UnityEngine.Random.Range(MIN_TIME_BETWEEN_RUNES, MAX_TIME_BETWEEN_RUNES);
        gameEventsManager.AddTimedEvent(time_until_next_rune).OnTimedEventEnded.AddListener(SpawnRune);
    }

    /// <summary>
    /// Static and re-rolled on every read, giving a new forward offset between 1.5 and 3.5 for each
    /// rune.
    /// </summary>
    public static float RunePositionForwardOffset => UnityEngine.Random.Range(1.5f, 3.5f);
    private void SpawnRune(TimedEvent timed_event)
    {
        SigilTalent sigil = sigilTalents[UnityEngine.Random.Range(0, sigilTalents.Count)];

        // Pick a direction and generate it where player circles
        Direction random_direction = InputManager.GetRandomDirection();
        Bullet rune = sigil.SpawnRuneAtLocation(random_direction, AlchemistClass.GetRunePosition(random_direction, RunePositionForwardOffset));
        
        // A failed spawn still schedules the next rune, so the chain does not stop.
        if (rune == null)
        {
            GenerateNextRuneEvent();
            return;
        }

        // The rune is stored at index 0 of AssociatedObjects, where DestroyRune reads it after 2.5
        // seconds.
        TimedEvent rune_timed_event = gameEventsManager.AddTimedEvent(RUNE_SURVIVAL_TIME);
        rune_timed_event.AssociatedObjects.Add(rune);
        rune_timed_event.OnTimedEventEnded.AddListener(DestroyRune);

        GenerateNextRuneEvent();
    }
    /// <summary>
    /// Skips runes that are gone, runes still pending after the night ends, and runes already dead,
    /// which includes struck ones. Only a rune still alive when its timer ends counts as missed.
    /// </summary>
    private void DestroyRune(TimedEvent rune_event)
    {
        if (rune_event.AssociatedObjects[0] == null)
        {
            return;
        }
        if (!levelManager.NightInProgress)
        {
            return;
        }
        Bullet rune = rune_event.AssociatedObjects[0] as Bullet;

        if (rune.Dead)
        {
            return;
        }
        rune.Tags = new List<string>();

        // Tags are cleared and a 0.1 second death time is set before Die on an expired rune.
        rune.DeathTime = 0.1f;
        rune.Die();

        RunesMissed++;
    }

    /// <summary>
    /// Runs at the 40-second mark unless the 30-strike target was reached first.
    /// </summary>
    private void OnNightOverEventEnded(TimedEvent timed_event)
    {
        if (runEnded)
        {
            return;
        }
        runManager.KillPlayer(true);
    }
}
