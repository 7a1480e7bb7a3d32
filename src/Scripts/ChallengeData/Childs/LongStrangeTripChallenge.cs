/*
 * Runs a wizard challenge that starts at level 10 and is played through the talent tree. Nights
 * are skipped, the base enemy spawn delay is set to 10,000, and the talent pools shrink to a small
 * fixed set. After each non-portal talent is learnt, a timed event of 3 runs CheckIfLost, which
 * kills the player if no talent points remain. Learning a portal talent completes the run.
 * ApplyRunSettings has to run before any talent is learnt, because it caches the events manager
 * and talent panel that these handlers use.
 */
using UnityEngine;

public class LongStrangeTripChallenge : ChallengeData
{
    private const int STARTING_LEVEL = 10;

    private GameEventsManager gameEventsManager;
    private TalentPanel talentPanel;

    public override string ClassReference => "WizardClass";

    public override string SkinReference => typeof(StarHeadSkin).ToString();

    public override string IconReference => "ExitPortal";

    public override int MasteryCompletionRequirement => 5;

    protected override System.Collections.Generic.List<string> GetPositiveLines()
    {
        var lines = base.GetPositiveLines();
        lines[0] = string.Format(lines[0], STARTING_LEVEL);
        return lines;
    }

    public override System.Collections.Generic.List<Ability> AddedAbilities
    {
        get
        {
            return new()
            {
                new FireballAbility()
            };
        }
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        gameEventsManager = Manager.Get<GameEventsManager>();
        talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();

        // Runs STARTING_LEVEL - 1, which is nine times. Each pass grants exactly the experience
        // that ExperienceForNextLevelUp reports at that moment, so every gain matches the current
        // level.
        for (int i = 0; i < (STARTING_LEVEL - 1); i++)
        {
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
        }

        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);

        // With manual progress turned off, the talent handlers below decide how the run ends.
        talentManager.CanManuallyProgressFromTalentTree = false;
        levelManager.BaseTimeBetweenEnemySpawns = 10_000;
        runManager.TalentPointsSpent--;

        runManager.CharacterSheet.AbilityTalentProbabilityModifier -= 10f;

        // The common pool becomes three talents with their pool sizes. With epic and legendary
        // emptied below, only these and the three rare types remain.
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes = new() { 
            { typeof(ExamQuestionTalent), 4 },
            { typeof(PeerReviewTalent), 2 },
            { typeof(ResearchPaperTalent), 2 }
        };

        runManager.CharacterClass.RunData.RareTypes = new System.Collections.Generic.List<System.Type>() { 
            typeof(GoldenStampTalent),
            typeof(CitationTalent),
            typeof(StudyGroupTalent)
        };

        runManager.CharacterClass.RunData.EpicTypes = new();
        runManager.CharacterClass.RunData.LegendaryTypes = new();
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // OnLevelPhaseEntered stays subscribed, so every night is skipped, not just the first.
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnTalentLearnt(Talent talent)
    {
        if (talent.Rarity != TalentRarity.Portal)
        {
            // Each non-portal talent schedules its own timed event and CheckIfLost listener.
            gameEventsManager.AddTimedEvent(3).OnTimedEventEnded.AddListener(CheckIfLost);
            return;
        }

        // A portal talent closes the talent panel and finishes the run as a completion.
        talentPanel.Hide();
        runManager.CompleteRun();
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
        {
            return;
        }
        levelManager.SkipNight();
    }

    private void CheckIfLost(TimedEvent timed_event)
    {
        // While any point remains, the check does nothing. At zero, the panel closes and the
        // player is killed.
        if (runManager.TalentPointsRemaining > 0)
        {
            return;
        }
        talentPanel.Hide();
        runManager.KillPlayer(true);
    }
}
