/// <summary>
/// Equip immediately grants the total experience the run needs for level 5, passing true to
/// GainExperience, and subscribes to phase changes. Other phases and other nights are ignored. When
/// NightInProgress begins on night 10, a timed event with a delay of 1.5 is scheduled. When that
/// event ends, the run's experience for the next level-up is granted five times, read afresh on
/// each pass, and the talent procs.
/// </summary>
public class GiftedTalent : Talent
{
    private const int STARTING_LEVEL_INDEX = 5;
    private const int ADDITIONAL_LEVEL_COUNT = 5;
    private const int NIGHT_FOR_ADDITIONAL_LEVELS = 10;

    float SYNERGY_DELAY = 1.5f;
    public override string ReferenceName => "Gifted";

    public override string Description => "Start the run at Level " + STARTING_LEVEL_INDEX.ToString() + " and gain an additional " + ADDITIONAL_LEVEL_COUNT.ToString() + " Levels at the start of Night " + NIGHT_FOR_ADDITIONAL_LEVELS.ToString();

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), STARTING_LEVEL_INDEX.ToString(), ADDITIONAL_LEVEL_COUNT, NIGHT_FOR_ADDITIONAL_LEVELS);
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override void Equip()
    {
		runManager.GainExperience(runManager.GetTotalExperienceRequiredForLevel(STARTING_LEVEL_INDEX), true);
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
    }

    public override void Unequip()
    {
        
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
            return;

        if (levelManager.CurrentNight != NIGHT_FOR_ADDITIONAL_LEVELS)
            return;

        qn.AddTimedEvent(SYNERGY_DELAY).OnTimedEventEnded.AddListener((TimedEvent e) =>
        {
            for (int i = 0; i < ADDITIONAL_LEVEL_COUNT; i++)
			{
				runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
			}
            ProcTalent();
		});
    }
}
