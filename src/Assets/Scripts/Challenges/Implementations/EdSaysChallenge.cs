/*
 * Runs a memory game for the archer. When a night starts, a sequence of directions is shown one
 * step at a time as numbered red text, each with its own pitch, while the player is blinded. The
 * player must then fire basic attacks in that order. The whole sequence is drawn once at run
 * start, and each round replays a longer prefix of it, two steps more per round. A correct shot
 * shows green text and advances the count. A wrong shot costs health and replays the round.
 * Clearing the sixth round completes the run. Day length and the enemy spawn interval are set to
 * very large values.
 */
using System.Collections.Generic;
using UnityEngine;

public class EdSaysChallenge : ChallengeData {
    private const int ROUND_COUNT = 6;
    private const int REQUIREMENT_INCREASE_PER_ROUND = 2;
    private const int FIRST_ROUND_REQUIREMENT = 2;
    private const int DAMAGE_TO_TAKE = 10;
    private const float TIME_BETWEEN_INSTRUCTIONS = 1f;
    private const float GRACE_TIME_BEFORE_INSTRUCTIONS = 1.5f;
    private const float TEXT_SIZE = 25f;
    private const float DIRECITON_OFFSET = 3.5f;

    /// <summary>
    /// Rounds started so far; when it already equals ROUND_COUNT, the next StartNewRound ends the
    /// run.
    /// </summary>
    private int currentRound;
    /// <summary>
    /// Correct shots in the current round; it is also the index of the next expected direction in
    /// directionRequirement.
    /// </summary>
    private int requirementsFulfilled;
    /// <summary>
    /// Steps the current round asks for: 2, 4, 6, 8, 10, 12 across the six rounds.
    /// </summary>
    private int currentRequirement;
    /// <summary>
    /// The full sequence for the run, built once; each round uses only its first currentRequirement
    /// entries.
    /// </summary>
    private List<Direction> directionRequirement = new();

    private GameEventsManager eventsManager;
    private FloatingTextPanel floatingTextPanel;
    private UIManager uiManager;

    /// <summary>
    /// Each direction has its own pitch, so the sound alone identifies which way a step points.
    /// </summary>
    private Dictionary<Direction, PitchLevel> pitchLevelsByDirection = new() {
        { Direction.South, PitchLevel.Low }, { Direction.West, PitchLevel.Medium }, { Direction.East, PitchLevel.High },
        { Direction.North, PitchLevel.VeryHigh }
    };

    public override string ClassReference => nameof(ArcherClass);
    public override string IconReference => "VortechGenerator";

    protected override Talent GenerateChallengeRewardTalent() => new TestRunTalent();

    public override int MasteryCompletionRequirement => 15;

    protected override List<string> GetNegativeLines() {
        List<string> texts = base.GetNegativeLines();
        texts[0] = string.Format(texts[0], DAMAGE_TO_TAKE);
        return texts;
    }

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        texts[0] = string.Format(texts[0], ROUND_COUNT);
        return texts;
    }

    public override void ApplyRunSettings() {
        base.ApplyRunSettings();

        // Resetting here makes every run start at round zero with an empty sequence, whatever the
        // fields held before.
        currentRequirement = 0;
        requirementsFulfilled = 0;

        currentRound = 0;
        directionRequirement.Clear();

        runManager.CharacterSheet.TimeBetweenAttacks = 0.75f;
        talentManager.DefaultTalentTypeOverride = typeof(AttackSpeedUpTalent);
        levelManager.TimePerDay = 10000f;
        levelManager.BaseTimeBetweenEnemySpawns = 100000f;
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);

        // Enough directions for the last round: (6 - 1) * 2 + 2 = 12, the largest
        // currentRequirement.
        int amountOfDirections = (ROUND_COUNT - 1) * REQUIREMENT_INCREASE_PER_ROUND + FIRST_ROUND_REQUIREMENT;

        Direction optionToAvoid = Direction.None;
        // Each draw passes the previous direction as the one to avoid; the first draw avoids only
        // None.
        for (int i = 0; i < amountOfDirections; i++) {
            Direction direction = InputManager.GetRandomDirection(new() { optionToAvoid });
            directionRequirement.Add(direction);
            optionToAvoid = direction;
        }

        eventsManager = Manager.Get<GameEventsManager>();
        uiManager = Manager.Get<UIManager>();
        floatingTextPanel = uiManager.GetPanel<FloatingTextPanel>();
        runManager.PlayerInstance.OnBasicAttack.AddListener(OnBasicAttack);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase) {
        // Only the start of a night begins a round; other phase changes are ignored.
        if (level_phase != LevelPhase.NightInProgress) {
            return;
        }

        StartNewRound();
    }

    private void StartNewRound() {
        // Checked before incrementing, so the run completes only when a round is requested after
        // the sixth has been cleared.
        if (currentRound == ROUND_COUNT) {
            runManager.CompleteRun();
            return;
        }

        currentRound++;

        // Zero marks the first round; later rounds add two.
        if (currentRequirement == 0) {
            currentRequirement = FIRST_ROUND_REQUIREMENT;
        } else {
            currentRequirement += REQUIREMENT_INCREASE_PER_ROUND;
        }

        InstructRound();
    }

    private void InstructRound() {
        // Also called after a wrong shot, so progress restarts from the first step of the same
        // round.
        requirementsFulfilled = 0;

        for (int i = 0; i < currentRequirement; i++) {
            // Step i fires at 1.5 + i, giving 1.5, 2.5, 3.5 and so on, one interval apart after
            // the grace period.
            float graceTime = GRACE_TIME_BEFORE_INSTRUCTIONS + i * TIME_BETWEEN_INSTRUCTIONS;
            TimedEvent timedEvent = eventsManager.AddTimedEvent(graceTime);
            // The index is stored on the event and read back in the listener because a lambda
            // capturing the for-loop variable would see its final value.
            timedEvent.AssociatedIntegerValues.Add(i);
            timedEvent.OnTimedEventEnded.AddListener((timed_event) => { ExecuteInstruction(timed_event.AssociatedIntegerValues[0]); });
        }

        // While blinded, OnBasicAttack ignores shots, so shots fired during the display neither
        // count nor cause damage.
        runManager.CharacterSheet.IsBlinded = true;

        // Fires one interval after the last step: with 4 steps the last shows at 4.5 and blinding
        // ends at 5.5.
        float instructionCompletionTime = GRACE_TIME_BEFORE_INSTRUCTIONS + currentRequirement * TIME_BETWEEN_INSTRUCTIONS;
        eventsManager.AddTimedEvent(instructionCompletionTime).OnTimedEventEnded.AddListener((timed_event) => OnInstructionsCompleted());
    }

    private void ExecuteInstruction(int index) {
        Direction direction = directionRequirement[index];
        Vector3 offset = InputManager.DirectionVectors[direction] * DIRECITON_OFFSET;
        // The step number is shown 1-based, in red, offset 3.5 units toward its direction.
        floatingTextPanel.ShowAnimatedFloatingTextAtLocation((index + 1).ToString(), TEXT_SIZE, offset, 0.8f, Color.red);
        PlaySoundForDirection(direction);
    }

    private void OnInstructionsCompleted() {
        runManager.CharacterSheet.IsBlinded = false;
    }

    private void OnBasicAttack(Attack attack) {
        if (runManager.CharacterSheet.IsBlinded) {
            return;
        }
        
        if (!levelManager.CombatInProgress) {
            return;
        }
        
        // requirementsFulfilled stays below currentRequirement, because reaching it starts a new
        // round at once, so this index stays inside the sequence.
        Direction requiredDirection = directionRequirement[requirementsFulfilled];
        // Only the bullet's travel direction is compared, not where it lands.
        if (((Bullet)attack).TravelDirection == requiredDirection) {
            requirementsFulfilled++;
            Vector3 offset = InputManager.DirectionVectors[requiredDirection] * DIRECITON_OFFSET;
            floatingTextPanel.ShowAnimatedFloatingTextAtLocation(requirementsFulfilled.ToString(), TEXT_SIZE, offset, 0.8f, Color.green);

            // Clearing a round moves straight to the next one within the same night, or completes
            // the run after the sixth.
            if (requirementsFulfilled == currentRequirement) {
                uiManager.OnTalentSoundEmulated.Invoke(TalentRarity.Rare);
                StartNewRound();
            } else {
                PlaySoundForDirection(requiredDirection);
            }
        } else {
            // A wrong direction costs 10 health and replays the whole instruction sequence for the
            // same round.
            runManager.PlayerInstance.TryTakeDamage(DAMAGE_TO_TAKE);
            InstructRound();
        }
    }

    private void PlaySoundForDirection(Direction direction) {
        uiManager.OnButtonSoundEmulated.Invoke(pitchLevelsByDirection[direction]);
    }
}
