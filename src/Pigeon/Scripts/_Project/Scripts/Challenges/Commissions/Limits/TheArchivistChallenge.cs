/*
 * Runs a ninja challenge that starts at level 10 and skips every night, so the outcome is settled
 * in the talent tree. Each learnt talent schedules a check after 3 units that kills the player
 * once no talent points remain, and gaining VictoryAbility completes the run. ApplyRunSettings
 * caches the events manager and both panels, grants levels, narrows the quest and talent pools and
 * hooks ability and talent events. ApplyLoadoutSettings restricts clans and skips nights. The
 * cached fields must be set by ApplyRunSettings before OnTalentLearnt or CheckIfLost runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class TheArchivistChallenge : ChallengeData
{
	public override string ClassReference => nameof(NinjaClass);
	protected override Talent GenerateChallengeRewardTalent()
	{
		return new VirtueCollectorTalent();
	}
	public override string IconReference => "Thesis";
	public override int MasteryCompletionRequirement => 15;
	protected override List<string> GetPositiveLines()
	{
		List<string> base_lines = base.GetPositiveLines();
		base_lines[0] = string.Format(base_lines[0], startingLevel);
		
		return base_lines;
	}
	
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> added_abilities = new List<Ability>();
			added_abilities.Add(new AdrenalineAbility());
			return added_abilities;
		}
	}

	/// <summary>
	/// Virtual, so a derived challenge can set another level; the value also fills the first
	/// positive line.
	/// </summary>
	protected virtual int startingLevel => 10;
	
	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
		
		gameEventsManager = Manager.Get<GameEventsManager>();
		talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
		clanPanel = Manager.Get<UIManager>().GetPanel<ClanPanel>();
		
		// Runs startingLevel - 1 times, each call granting exactly the experience needed for the
		// next level-up; with the default of 10 that is nine level-ups.
		for (int i = 0; i < startingLevel - 1; i++)
		{
			runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
		}
		
		levelManager.BaseTimeBetweenEnemySpawns = 10000;
		
		runManager.TalentPointsSpent--;
		runManager.CharacterSheet.AbilityTalentProbabilityModifier -= 10;

		runManager.SetQuestPoolOverride(new List<System.Type>{typeof(LevelUpQuest), typeof(LearnCommonTalentsQuest), typeof(LearnRareTalentsQuest)});
		
		// Replaces the common pool with three types totalling eight slots (4 + 2 + 2).
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes = new Dictionary<System.Type, int>
		{
			{typeof(ParityTalent), 4}, {typeof(ReputationUpTalent), 2},
			{typeof(SideStepTalent), 2},
		};
		
		runManager.CharacterClass.RunData.RareTypes = new List<System.Type> {typeof(CrescentLeapTalent), typeof(ShadowStepTalent), typeof(ChainReactionTalent), typeof(LightReadingTalent)};
		runManager.CharacterClass.RunData.EpicTypes = new List<System.Type> {typeof(DoubleDownTalent), typeof(BrainPowerTalent)};
		runManager.CharacterClass.RunData.LegendaryTypes = new List<System.Type> {typeof(EsteemTalent)};
		
		runManager.OnAbilityGained.AddListener(OnAbilityGained);
		talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
		talentManager.CanManuallyProgressFromTalentTree = false;
	}
	
	private void OnAbilityGained(Ability ability)
	{
		if (ability is not VictoryAbility victory_ability)
		{
			return;
		}
		
		// Both panels are hidden before the run is completed, and again before the player is
		// killed in CheckIfLost.
		clanPanel.Hide();
		talentPanel.Hide();
		runManager.CompleteRun();
	}
	
	private GameEventsManager gameEventsManager;
	private TalentPanel talentPanel;
	private ClanPanel clanPanel;
	
	private void OnTalentLearnt(Talent talent)
	{
		// Each learnt talent starts its own timer, so learning several talents quickly queues
		// several independent checks.
		TimedEvent timed_event = gameEventsManager.AddTimedEvent(3);
		timed_event.OnTimedEventEnded.AddListener(CheckIfLost);
	}

	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();

		runManager.SetClanRestriction(new List<string>{nameof(ArchivistClan)});
		
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		// Only the NightInProgress phase is skipped; other phases pass through unchanged.
		if (level_phase != LevelPhase.NightInProgress)
		{
			return;
		}
		
		levelManager.SkipNight();
	}

	private void CheckIfLost(TimedEvent timed_event)
	{
		// Returns while any point is left; at zero the panels close and the player is killed.
		if (runManager.TalentPointsRemaining > 0)
		{
			return;
		}
		
		talentPanel.Hide();
		clanPanel.Hide();
		runManager.KillPlayer(true);
	}
}
