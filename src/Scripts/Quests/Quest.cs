/// <summary>
/// Abstract base for quests. Initialise caches the run, level, combat and talent managers, which
/// subclasses then use to pick a target and subscribe listeners. The localization key removes
/// "Quest" from the class name, so KillEnemiesQuest reads "Quest-KillEnemies-Description".
/// IsComplete holds once the requirement is met or ForceCompleted is set. RequirementMultiplier
/// adds 0.05 per completed quest, so four completed quests give 1.2.
/// </summary>
public abstract class Quest
{
    const float REQUIREMENT_RATIO_PER_QUEST = 0.05f;

    public bool ForceCompleted;

    protected RunManager runManager;
    protected LevelManager levelManager;
    protected CombatManager combatManager;
    protected TalentManager talentManager;

    protected virtual string LocalizationReference => GetType().Name.Replace("Quest", "");
    public virtual string QuestDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("Quest-" + LocalizationReference + "-Description");

    public abstract string QuestProgress { get; }
    public abstract float QuestProgressRatio { get; }

    public abstract bool QuestRequirementFulfilled { get; }
    public bool IsComplete => QuestRequirementFulfilled || ForceCompleted;

    protected float RequirementMultiplier => 1 + runManager.QuestsComplete * REQUIREMENT_RATIO_PER_QUEST;

    public virtual void Initialise()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        combatManager = Manager.Get<CombatManager>();
        talentManager = Manager.Get<TalentManager>();
    }

}
