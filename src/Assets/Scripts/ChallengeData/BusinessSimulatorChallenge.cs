/*
 * Runs a Bandit challenge that is won by holding at least 1,000,000 gold. Nights are skipped as
 * soon as they start, so the player stays in the shop and talent tree while gold and level-ups
 * arrive on fixed timers. The talent pools are replaced with gold and experience talents.
 * ApplyRunSettings caches the talent panel and wires the win check to both talent learning and
 * player resource regeneration, and ApplyLoadoutSettings wires the night skip. The win check
 * relies on ApplyRunSettings having run, because it hides the cached panel before completing the
 * run.
 */
using System.Collections.Generic;

public class BusinessSimulatorChallenge : ChallengeData
{
    private GameEventsManager gameEventsManager;
    private TalentPanel talentPanel;
    private Resource playerResource;

    /// <summary>
    /// Gold amount at which CheckForWinCondition ends the run; reaching exactly this value counts
    /// as a win.
    /// </summary>
    public const int GOLD_REQUIREMENT = 1000000;
    public const int INITIAL_GOLD_PER_TICK = 5;
    public const float TIME_BETWEEN_GOLD_TICKS = 5.0f;
    public const float TIME_BETWEEN_LEVEL_UPS = 10.0f;

    public override string ClassReference => "BanditClass";
    public override string SkinReference => (typeof(MillionaireSkin)).ToString();
    public override string IconReference => "CashBack";

    public override int MasteryCompletionRequirement => 5;
    protected override List<string> GetPositiveLines()
    {
        List<string> temp = base.GetPositiveLines();
        // Fills the first positive line with the gold per tick and the tick interval, e.g. 5 gold
        // every 5 seconds.
        temp[0] = string.Format(temp[0], INITIAL_GOLD_PER_TICK, TIME_BETWEEN_GOLD_TICKS);
        temp[1] = string.Format(temp[1], TIME_BETWEEN_LEVEL_UPS);
        return temp;
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp_abilities = new List<Ability>();
            temp_abilities.Add(new CoinFlipAbility());
            return temp_abilities;
        }
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        gameEventsManager = Manager.Get<GameEventsManager>();
        talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();

        // Setup win condition
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
        runManager.OnPlayerResourceRegenererated.AddListener(CheckForWinCondition);

        // No day progression allowed - must do everything in shop
        levelManager.BaseTimeBetweenEnemySpawns = 10000.0f;
        levelManager.GameSpeedChangeDisabled = true;
        talentManager.CanManuallyProgressFromTalentTree = false;

        // Make it a bit easier to spend the talent points
        runManager.TalentPointsSpent -= 1;
        runManager.CharacterSheet.AbilityTalentProbabilityModifier -= TIME_BETWEEN_LEVEL_UPS;

        // Adjust gold earning speed etc
        runManager.CharacterSheet.rawTimeBetweenResourceTicks = TIME_BETWEEN_GOLD_TICKS;
        runManager.CharacterSheet.GoldPerTick = INITIAL_GOLD_PER_TICK;
        runManager.CharacterSheet.GoldCanTickOnTalentTree = true;
        runManager.CharacterSheet.LevelUpsPerTick = 1;
        runManager.CharacterSheet.TimeBetweenLevelUps = TIME_BETWEEN_LEVEL_UPS;

        // Make talents easier to get and stackable
        PlayerClassRunData character = runManager.CharacterClass.RunData;
        // Each common talent gets a pool size of 4. The rare, epic and legendary lists below
        // replace the class defaults outright rather than adding to them.
        character.PoolSizeByCommonTypes = new Dictionary<System.Type, int>()
        {
            { typeof(SideHustleTalent), 4 },
            { typeof(ExperienceTomeTalent), 4 },
            { typeof(LooseChangeTalent), 4 },
        };
        character.RareTypes = new List<System.Type>()
        {
            typeof(DeepPocketsTalent),
            typeof(KnawledgeTalent),
            typeof(DiversifyTalent),
        };
        character.EpicTypes = new List<System.Type>()
        {
            typeof(PromotionTalent),
            typeof(MarketingTalent),
            typeof(ExpertiseTalent)
        };
        character.LegendaryTypes = new List<System.Type>()
        {
            typeof(ExecutiveBonusTalent),
        };
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // Re-checks the win after each learnt talent, in addition to the check on every resource
        // regeneration.
        CheckForWinCondition();
    }

    private void CheckForWinCondition()
    {
        // With no resource yet, the check does nothing instead of dereferencing null.
        if(runManager.PlayerInstance.Resource == null)
        {
            return;
        }

        if (runManager.PlayerInstance.Resource.CurrentValue < GOLD_REQUIREMENT)
        {
            return;
        }

        // The panel is hidden before the run completes; talentPanel is only assigned in
        // ApplyRunSettings.
        talentPanel.Hide();
        runManager.CompleteRun();
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Only NightInProgress is handled; every other phase passes through untouched.
        switch(level_phase)
        {
            case LevelPhase.NightInProgress:
            {
                levelManager.SkipNight(); // Don't actually play the day - just stay in shop
                break;
            }
        }
    }
}
