/*
 * Compresses the run into a single 180-second night that grows harder as it goes. Five enemy
 * bonuses ramp over time. Timed events at 30, 90 and 150 seconds move every locked easy, medium
 * and hard enemy into the spawn pool. Each player level-up grants seven random common talents.
 * ApplyLoadoutSettings hooks the level-up listener, while ApplyRunSettings sets the night length
 * and count and arms the three unlock timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 0108
#nullable disable warnings

public class TheGauntletChallenge : ChallengeData 
{
	private const float NIGHT_DURATION = 180f;
	private const int NIGHTS_PER_RUN = 1;
	private const int RANDOM_COMMONS_TO_GAIN_ON_LEVEL_UP = 7;
	private const float EASY_ENEMY_ADDITION_TIME = 30f;
	private const float MEDIUM_ENEMY_ADDITION_TIME = 90f;
	private const float HARD_ENEMY_ADDITION_TIME = 150f;

	public override string ClassReference => "WarriorClass";

	protected override Talent GenerateChallengeRewardTalent()
	{
		return new PowerSpikeTalent();
	}
	public override string IconReference => "ParryUp";
	public override int MasteryCompletionRequirement => 10;

	/// <summary>
	/// Each of the five over-time difficulty bonuses is added once, paired with the value 1.
	/// </summary>
	public override List<(Type, int)> AddedEnemyBonusTypes
	{
		get
		{
			List<(Type, int)> list = new List<(Type, int)>();
			list.Add((typeof(EnemySpeedUpOverTimeDifficultyBonus), 1));
			list.Add((typeof(EnemyHealthUpOverTimeDifficultyBonus), 1));
			list.Add((typeof(EnemySpawnRateUpOverTimeDifficultyBonus), 1));
			list.Add((typeof(EnemyEliteChanceUpOverTimeDifficultyBonus), 1));
			list.Add((typeof(EnemySpawnCountUpOverTimeDifficultyBonus), 1));
			return list;
		}
	}
	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> list = new List<Ability>();
			list.Add(new AxeTossAbility());
			return list;
		}
	}

	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();
		runManager.OnPlayerLevelUp.AddListener(OnPlayerLevelUp);
	}
	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
		// One night of 180 seconds means the unlocks at 30, 90 and 150 seconds all fall inside it.
		levelManager.TimePerDay = NIGHT_DURATION;
		levelManager.NightsPerRunOverride = NIGHTS_PER_RUN;
		gameEventsManager = Manager.Get<GameEventsManager>();
		gameEventsManager.AddTimedEvent(EASY_ENEMY_ADDITION_TIME).OnTimedEventEnded.AddListener(OnEasyTimedEventEnded);
		gameEventsManager.AddTimedEvent(MEDIUM_ENEMY_ADDITION_TIME).OnTimedEventEnded.AddListener(OnMediumTimedEventEnded);
		gameEventsManager.AddTimedEvent(HARD_ENEMY_ADDITION_TIME).OnTimedEventEnded.AddListener(OnHardTimedEventEnded);
	}

	/// <summary>
	/// Seven commons per level-up, added on top of whatever the normal level-up gives.
	/// </summary>
	private void OnPlayerLevelUp()
	{
		runManager.CharacterClass.AddRandomCommonTalents(RANDOM_COMMONS_TO_GAIN_ON_LEVEL_UP);
    }

	private void OnEasyTimedEventEnded(TimedEvent timed_event)
	{
		AddAllEnemiesOfChallengeLevel(EnemyChallengeLevel.Easy);
	}

    private void OnMediumTimedEventEnded(TimedEvent timed_event)
    {
		AddAllEnemiesOfChallengeLevel(EnemyChallengeLevel.Medium);
	}

    private void OnHardTimedEventEnded(TimedEvent timed_event)
    {
		AddAllEnemiesOfChallengeLevel(EnemyChallengeLevel.Hard);
	}

	/// <summary>
	/// Copies the locked spawns whose enemy matches the given level into a list, then adds each one
	/// to the spawn pool. When none match, nothing changes.
	/// </summary>
	private void AddAllEnemiesOfChallengeLevel(EnemyChallengeLevel challenge_level)
	{
		List<EnemySpawn> enemies_to_add = levelManager.LockedEnemies.Where(e => e.Enemy.ChallengeLevel == challenge_level).ToList();

        for(int i = 0; i < enemies_to_add.Count; i++)
		{
            levelManager.AddEnemyToSpawnPool(enemies_to_add[i]);
		}
    }

    private GameEventsManager gameEventsManager;
}
