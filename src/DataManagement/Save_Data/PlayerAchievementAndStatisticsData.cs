using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Class representing all achievement and statistic player data
/// <para>Achievement and statistic fields are looked up by name, so their field names must match the names used when unlocking or updating them</para>
/// </summary>
[Serializable]
public class PlayerAchievementAndStatisticsData
{
	/// <summary>
	/// Bool for the TALENTED_COMBO achievement
	/// </summary>
	public bool TALENTED_COMBO;
	
	/// <summary>
	/// Bool for the TRULY_TALENTED_COMBO achievement
	/// </summary>
	public bool TRULY_TALENTED_COMBO;
	
	/// <summary>
	/// Bool for the FLAWLESS achievement
	/// </summary>
	public bool FLAWLESS;
	
	/// <summary>
	/// Bool for the MUNDANE achievement
	/// </summary>
	public bool MUNDANE;
	
	/// <summary>
	/// Bool for the AFK achievement
	/// </summary>
	public bool AFK;
	
	/// <summary>
	/// Bool for the CLOSE_CALL achievement
	/// </summary>
	public bool CLOSE_CALL;
	
	/// <summary>
	/// Bool for the WHITE_BELT achievement
	/// </summary>
	public bool WHITE_BELT;
	
	/// <summary>
	/// Bool for the achievement for unlocking the Wizard class
	/// </summary>
	public bool UNLOCK_WIZARD;
	
	/// <summary>
	/// Bool for the achievement for unlocking the Warrior class
	/// </summary>
	public bool UNLOCK_WARRIOR;
	
	/// <summary>
	/// Bool for the achievement for unlocking the Summoner class
	/// </summary>
	public bool UNLOCK_SUMMONER;
	
	/// <summary>
	/// Bool for the TOO_HOT achievement
	/// </summary>
	public bool TOO_HOT;
	
	/// <summary>
	/// Bool for the BEST_DEFENSE achievement
	/// </summary>
	public bool BEST_DEFENSE;
	
	/// <summary>
	/// Bool for the ONE_SHOT achievement
	/// </summary>
	public bool ONE_SHOT;
	
	/// <summary>
	/// Bool for the HUMBLE achievement
	/// </summary>
	public bool HUMBLE;
	
	/// <summary>
	/// Bool for the BRILLIANT achievement
	/// </summary>
	public bool BRILLIANT;
	
	/// <summary>
	/// Bool for the MASTERFUL achievement
	/// </summary>
	public bool MASTERFUL;
	
	/// <summary>
	/// Bool for the SHOTTY achievement
	/// </summary>
	public bool SHOTTY;
	
	/// <summary>
	/// Bool for the BOOSTER_PACK achievement
	/// </summary>
	public bool BOOSTER_PACK;
	
	/// <summary>
	/// Bool for the PRISTINE achievement
	/// </summary>
	public bool PRISTINE;
	
	/// <summary>
	/// Bool for the LOOKIN_GOOD achievement
	/// </summary>
	public bool LOOKIN_GOOD;
	
	/// <summary>
	/// Bool for the MANS_BEST_FRIEND achievement
	/// </summary>
	public bool MANS_BEST_FRIEND;
	
	/// <summary>
	/// Bool for the CHEFS_KISS achievement
	/// </summary>
	public bool CHEFS_KISS;
	
	/// <summary>
	/// Bool for the ABSTAIN achievement
	/// </summary>
	public bool ABSTAIN;
	
	/// <summary>
	/// Bool for the PICKY_EATER achievement
	/// </summary>
	public bool PICKY_EATER;
	
	/// <summary>
	/// Bool for the GAME_OVER achievement
	/// </summary>
	public bool GAME_OVER;
	
	/// <summary>
	/// Bool for the BOULDER achievement
	/// </summary>
	public bool BOULDER;
	
	/// <summary>
	/// Bool for the SPINNING_TOP achievement
	/// </summary>
	public bool SPINNING_TOP;
	
	/// <summary>
	/// Bool for the GOOD_DEAL achievement
	/// </summary>
	public bool GOOD_DEAL;
	
	/// <summary>
	/// Bool for the OVERLOAD achievement
	/// </summary>
	public bool OVERLOAD;
	
	/// <summary>
	/// Bool for the FEARLESS achievement
	/// </summary>
	public bool FEARLESS;
	
	/// <summary>
	/// Bool for the RULES_ARE_RULES achievement
	/// </summary>
	public bool RULES_ARE_RULES;
	
	/// <summary>
	/// Bool for the STEADY achievement
	/// </summary>
	public bool STEADY;
	
	/// <summary>
	/// Bool for the GET_SMUSHED achievement
	/// </summary>
	public bool GET_SMUSHED;
	
	/// <summary>
	/// Bool for the TOUGH_AS_NAILS achievement
	/// </summary>
	public bool TOUGH_AS_NAILS;
	
	/// <summary>
	/// Bool for the OVERLY_PROTECTIVE achievement
	/// </summary>
	public bool OVERLY_PROTECTIVE;
	
	/// <summary>
	/// Bool for the ENDANGERED achievement
	/// </summary>
	public bool ENDANGERED;
	
	/// <summary>
	/// Bool for the LAST_DROP achievement
	/// </summary>
	public bool LAST_DROP;
	
	/// <summary>
	/// Bool for the RAZOR_SHARP achievement
	/// </summary>
	public bool RAZOR_SHARP;
	
	/// <summary>
	/// Bool for the SYMBOLIC achievement
	/// </summary>
	public bool SYMBOLIC;
	
	/// <summary>
	/// Bool for the THE_FUTURIST achievement
	/// </summary>
	public bool THE_FUTURIST;
	
	/// <summary>
	/// Bool for the PIONEER achievement
	/// </summary>
	public bool PIONEER;
	
	/// <summary>
	/// Bool for the TRAILBLAZER achievement
	/// </summary>
	public bool TRAILBLAZER;
	
	/// <summary>
	/// Bool for the WORLD_BUILDING achievement
	/// </summary>
	public bool WORLD_BUILDING;
	
	/// <summary>
	/// Bool for the OUTTA_MY_WAY achievement
	/// </summary>
	public bool OUTTA_MY_WAY;
	
	/// <summary>
	/// Bool for the GIANT_SLAYER achievement
	/// </summary>
	public bool GIANT_SLAYER;
	
	/// <summary>
	/// Bool for the TITAN_SLAYER achievement
	/// </summary>
	public bool TITAN_SLAYER;
	
	/// <summary>
	/// Bool for the TRENDSETTER achievement
	/// </summary>
	public bool TRENDSETTER;
	
	/// <summary>
	/// Bool for the INTROVERT achievement
	/// </summary>
    public bool INTROVERT;

	/// <summary>
	/// Bool for the SHADOW_WIZARD achievement
	/// </summary>
	public bool SHADOW_WIZARD;

	/// <summary>
	/// Bool for the SPEEDRUN achievement
	/// </summary>
	public bool SPEEDRUN;

	/// <summary>
	/// Bool for the BURNING_BRIGHT achievement
	/// </summary>
	public bool BURNING_BRIGHT;

	/// <summary>
	/// Bool for the CELESTIAL_BOON achievement
	/// </summary>
	public bool CELESTIAL_BOON;

	/// <summary>
	/// Bool for the CHROMOMANCER achievement
	/// </summary>
	public bool CHROMOMANCER;

	/// <summary>
	/// Bool for the LIKE_CLOCKWORK achievement
	/// </summary>
	public bool LIKE_CLOCKWORK;

	/// <summary>
	/// Member indicating the player's number of enemy kills for all time
	/// </summary>
	public int EnemyKills;
	
	/// <summary>
	/// Member indicating the player's number of elite kills for all time
	/// </summary>
	public int EliteKills;
	
	/// <summary>
	/// Member indicating the number of talents the player has learnt
	/// </summary>
	public int TalentsLearnt;
	
	/// <summary>
	/// Member indicating the largest basic attack the player has made
	/// </summary>
	public int LargestBasicAttack;
	
	/// <summary>
	/// Member indicating the most enemies the player has killed with a single attack
	/// </summary>
	public int EnemyKillsWithSingleAttack;
	
	/// <summary>
	/// Member indicating the most amount of critical strike chance the player has ever achieved
	/// </summary>
	public int MostCriticalStrikeChance;
	
	/// <summary>
	/// Member indicating the highest numbered mastery level the player has beaten
	/// </summary>
	public int HighestMasteryLevelBeaten;
	
	/// <summary>
	/// Member indicating the most epic talents the player has learnt in a single run
	/// </summary>
	public int MostEpicTalentsLearntInSingleRun;
	
	/// <summary>
	/// Member indicating the most abilities the player has learnt in a single run
	/// </summary>
	public int MostAbilitiesLearntInSingleRun;
	
	/// <summary>
	/// Member indicating the most traps the player has had active at the same time
	/// </summary>
	public int MostActiveTraps;
	
	/// <summary>
	/// Member indicating the most charge abilities the player has used in a single night
	/// </summary>
	public int MostChargeAbilitiesUsedInSingleNight;
	
	/// <summary>
	/// Member indicating the number of items the player has looted
	/// </summary>
	public int ItemsLooted;
	
	/// <summary>
	/// Member indicating the highest class level the player has achieved with the Archer class
	/// </summary>
	public int ArcherClassLevel;
	
	/// <summary>
	/// Member indicating the most number of Orbs the player has controlled at once
	/// </summary>
	public int MostOrbsControlled;
	
	/// <summary>
	/// Member indicating the highest amount of ability power the player has achieved
	/// </summary>
	public int MostAbilityPower;
	
	/// <summary>
	/// Member indicating the most Arcane Missiles the player has fired in a single ability use
	/// </summary>
	public int MostArcaneMissilesFireInSingleAbilityUse;
	
	/// <summary>
	/// Member indicating the highest class level the player has achieved with the Wizard class
	/// </summary>
	public int WizardClassLevel;
	
	/// <summary>
	/// Member indicating the longest parry streak the player has achieved
	/// </summary>
	public int LongestParryStreak;
	
	/// <summary>
	/// Member indicating the most number of axes the player has thrown in a single night
	/// </summary>
	public int MostAxesThrownInASingleNight;
	
	/// <summary>
	/// Member indicating the highest amount of rage the player has achieved
	/// </summary>
	public int MostRage;
	
	/// <summary>
	/// Member indicating the highest class level the player has achieved with the Warrior class
	/// </summary>
	public int WarriorClassLevel;
	
	/// <summary>
	/// Member indicating the most nights the player has survived as Summoner without using non-snails
	/// </summary>
	public int MostNightsSurvivedWithoutUsingNonSnailsAsSummoner;
	
	/// <summary>
	/// Member indicating the amount of damage the player has dealt with Decay effects
	/// </summary>
	public int DamageDealtWithDecay;
	
	/// <summary>
	/// Member indicating the most kills made by a single helper
	/// </summary>
	public int MostKillsWithSingleHelper;
	
	/// <summary>
	/// Member indicating the most lifesteal the player has ever achieved
	/// </summary>
	public int MostLifesteal;
	
	/// <summary>
	/// Member indicating the highest class level the player has achieved with the Summoner class
	/// </summary>
	public int SummonerClassLevel;
	
	/// <summary>
	/// Member indicating the number of legendary talents the player has learnt
	/// </summary>
	public int LegendaryTalentsLearnt;
	
	/// <summary>
	/// Member indicating the highest level the player has reached in a single run
	/// </summary>
	public int HighestLevelReachedInRun;
	
	/// <summary>
	/// Member indicating the most number of talents the player has learnt in a single night
	/// </summary>
	public int TalentsLearntInSingleNight;
	
	/// <summary>
	/// Member indicating the most nights the player has survived without learning a single talent
	/// </summary>
	public int MostNightsSurvivedWithoutLearningTalent;
	
	/// <summary>
	/// Member indicating the most bounties in a single night
	/// </summary>
	public int MostBountiesInSingleNight;
	
	/// <summary>
	/// Member indicating the most rare enemies killed in a single night
	/// </summary>
	public int MostRaresInSingleNight;
	
	/// <summary>
	/// Member indicating the largest size increase the player has achieved
	/// </summary>
	public int LargestSizeIncrease;
	
	/// <summary>
	/// Member indicating the longest the player has survived with Gravestone
	/// </summary>
	public int LongestGravestoneSurvival;
	
	/// <summary>
	/// Member indicating the most shots fired by the player with their basic attack
	/// </summary>
	public int MostShotsWithBasicAttack;
	
	/// <summary>
	/// Member indicating the amount of gold looted
	/// </summary>
	public int GoldLooted;
	
	/// <summary>
	/// Member indicating the most rerolls the player has made on a single shop
	/// </summary>
	public int MostRerollsOnSingleShop;
	
	/// <summary>
	/// Member indicating the most amount of gold the player has spent on abilities in a single night
	/// </summary>
	public int MostGoltSpendOnAbilitiesInSingleNight;
	
	/// <summary>
	/// Member indicating the highest class level the player has achieved with the Bandit class
	/// </summary>
	public int BanditClassLevel;
	
	/// <summary>
	/// Member indicating the number of challenges the player has completed
	/// </summary>
	public int ChallengesComplete;
	
	/// <summary>
	/// Member indicating the number of talent packages the player has discovered
	/// </summary>
	public int TalentPackagesDiscovered;
	
	/// <summary>
	/// Member indicating the longest amount of time spent in an Endless Nightmare
	/// </summary>
	public int LongestEndlessNightmareSurvived;
	
	/// <summary>
	/// Member indicating the most arrows fired in a single night with the Archer class
	/// </summary>
	public int ArrowsFiredInSingleNightAsArcher;
	
	/// <summary>
	/// Member indicating the damage dealt with Homing Missiles with the Archer class
	/// </summary>
	public int DamageDealtWithHomingMissilesAsArcher;
	
	/// <summary>
	/// Member indicating the most Burning explosions the player has caused in a single night
	/// </summary>
	public int BurningExplosionsInSingleNight;
	
	/// <summary>
	/// Member indicating the most number of status effects the player has had active on a single enemy
	/// </summary>
	public int StatusEffectsOnSingleEnemy;
	
	/// <summary>
	/// Member indicating the most number of unique throwing weapons the player has used in a single night as Warrior
	/// </summary>
	public int UniqueThrowingWeaponsInSingleNightAsWarrior;
	
	/// <summary>
	/// Member indicating the most rage spent on a single ability
	/// </summary>
	public int MostRageSpentOnSingleAbility;
	
	/// <summary>
	/// Member indicating the most number of unique snails summoned in a single night as Summoner
	/// </summary>
	public int MostUniqueSnailsSummonedInSingleNightAsSummoner;
	
	/// <summary>
	/// Member indicating the highest amount of luck the player has achieved
	/// </summary>
	public int HighestLuck;
	
	/// <summary>
	/// Member indicating the most number of shops the player has visited in a single night
	/// </summary>
	public int MostShopsInSingleNight;
	
	/// <summary>
	/// Member indicating the most number of talent packages the player has learnt in a single run
	/// </summary>
	public int MostTalentPackagesInSingleRun;
	
	/// <summary>
	/// Member indicating the most number of legendary talents the player has learnt in a single run
	/// </summary>
	public int MostLegendariesInSingleRun;
	
	/// <summary>
	/// Member indicating the number of unique classes the player has completed a run with
	/// </summary>
	public int RunsCompleteWithUniqueClasses;
	
	/// <summary>
	/// Member indicating the number of unique classes the player has completed a run with at Mastery level 15
	/// </summary>
	public int RunsCompleteOnMastery15WithUniqueClasses;
	
	/// <summary>
	/// Member indicating the number of unique classes the player has survived an Endless Nightmare with
	/// </summary>
	public int EternalNightmareSurvivedWithUniqueClasses;
	
	/// <summary>
	/// Member indicating the number of unique classes the player has completed challenges with
	/// </summary>
	public int ChallengesCompleteWithUniqueClasses;
	
	/// <summary>
	/// Member indicating the most number of unique enemies shrunk in a single night as Archer
	/// </summary>
	public int UniqueEnemiesShrunkInSingleNightAsArcher;
	
	/// <summary>
	/// Member indicating the most number of levels gained in the first ten seconds of a run as Wizard
	/// </summary>
	public int LevelUpsInFirst10SecondsAsWizard;
	
	/// <summary>
	/// Member indicating the most number of strike abilities used with a single basic attack as Warrior
	/// </summary>
	public int StrikeAbilitiesUsedWithSingleBasicAttackAsWarrior;
	
	/// <summary>
	/// Member indicating the number of Flies summoned with the Summoner class
	/// </summary>
	public int FliesSummonedAsSummoner;
	
	/// <summary>
	/// Member indicating the most number of enemies confused in a single run with the Bandit class
	/// </summary>
	public int EnemiesConfusedInSingleRunAsBandit;
	
	/// <summary>
	/// Member indicating the most number of Potions held with the Alchemist class
	/// </summary>
	public int MostPotionsAsAlchemist;
	
	/// <summary>
	/// Member indicating the most number of Runes exploded with a single ability as Alchemist
	/// </summary>
	public int MostRunesExplodedWithSingleAbilityAsAlchemist;
	
	/// <summary>
	/// Member indicating the number of Ingredients collected with the Alchemist class
	/// </summary>
	public int IngredientsCollectedAsAlchemist;
	
	/// <summary>
	/// Member indicating the most number of alchemy talents learnt in a single night with the Alchemist class
	/// </summary>
	public int AlchemyTalentsInSingleNightAsAlchemist;
	
	/// <summary>
	/// Member indicating the highest class level the player has achieved with the Alchemist class
	/// </summary>
	public int AlchemistClassLevel;
	
	/// <summary>
	/// Member indicating the most number of times the player has picked the same talent in a row
	/// </summary>
	public int MostIdenticalTalentsInARow;
	
	/// <summary>
	/// Member indicating the most damage done with a single blow
	/// </summary>
	public int MostDamageWithSingleBlow;
	
	/// <summary>
	/// Member indicating the most number of unique Invention abilities used in a single night with the Archer class
	/// </summary>
	public int MostUniqueInventionAbilitiesInSingleNightAsArcher;
	
	/// <summary>
	/// Member indicating the most number of Orbital kills in a single run with the Archer class
	/// </summary>
	public int MostOrbitalKillsInSingleRunAsArcher;
	
	/// <summary>
	/// Member indicating the most uses of the same ability in a single night with the Wizard class
	/// </summary>
	public int MostSameAbilityUsesInSingleNightAsWizard;
	
	/// <summary>
	/// Member indicating the most number of wand talents activated by a single basic attack with the Wizard class
	/// </summary>
	public int MostWandTalentsActivatedFromSingleBasicAttackAsWizard;
	
	/// <summary>
	/// Member indicating the most number of enemies feared at once as Warrior
	/// </summary>
	public int MostEnemiesFearedAsOnceAsWarrior;
	
	/// <summary>
	/// Member indicating the number of helpers killed by the player with the Summoner class
	/// </summary>
	public int HelpersKilledByPlayerAsSummoner;
	
	/// <summary>
	/// Member indicating the most number of Blobs summoned or created in a single night with the Summoner class
	/// </summary>
	public int MostBlobsSummonedOrCreatedInSingleNightAsSummoner;
	
	/// <summary>
	/// Member indicating the most number of Lance types on the floor at the same time with the Alchemist class
	/// </summary>
	public int MostLanceTypesOnTheFloorAtSameTimeAsAlchemist;
	
	/// <summary>
	/// Member indicating the most amount of Potion charges with the Alchemist class
	/// </summary>
	public int MostPotionChargesAsAlchemist;
	
	/// <summary>
	/// Member indicating the most number of Portals entered in a single run
	/// </summary>
	public int PortalsEnteredInSingleRun;
	
	/// <summary>
	/// Member indicating the furthest night reached in Endless mode
	/// </summary>
	public int FurthestNightInEndlessMode;
	
	/// <summary>
	/// Member indicating the highest maximum health the player has ever reached
	/// </summary>
	public int HighestMaximumHealthPointsReached;

	/// <summary>
	/// Member indicating the most number of legendary talents learnt in a single run
	/// </summary>
	public int LegendaryTalentsLearntInSingleRun;

	/// <summary>
	/// Member indicating the number of unique classes the player has reached Night 30 in Endless Mode with
	/// </summary>
	public int Night30InEndlessModeReachedOnUniqueClasses;

	/// <summary>
	/// Member indicating the most number of throwing weapons in a single night in Weapon Swap Challenge
	/// </summary>
	public int MostThrowingWeaponsInSingleNightInWeaponSwapChallenge;

	/// <summary>
	/// Member indicating the most damage taken in a single night in For Honor And Glory Challenge
	/// </summary>
	public int MostDamageTakenInSingleNightInForHonorAndGloryChallenge;

	/// <summary>
	/// Member indicating the most potion abilities used in a single night in Acidic Challenge
	/// </summary>
	public int MostPotionAbilitiesUsedInSingleNightInAcidicChallenge;

	/// <summary>
	/// Member indicating the most number of sacrifice talents activated in a single run
	/// </summary>
	public int SacrificeTalentsActivatedInSingleRun;

	/// <summary>
	/// Member indicating the number of bonus packages the player has discovered
	/// </summary>
	public int BonusPackagesDiscovered;

	/// <summary>
	/// Member indicating the number of unique classes the player has completed a run with at Mastery level 25
	/// </summary>
	public int RunsCompleteOnMastery25WithUniqueClasses;

	/// <summary>
	/// Member indicating the number of talented compendium entries discovered
	/// </summary>
	public int TalentedCompendiumEntriesDiscovered;

	/// <summary>
	/// Member indicating the number of bosses killed
	/// </summary>
	public int BossesKilled;

	/// <summary>
	/// Member indicating the highest wave completed by the player
	/// </summary>
	public int HighestWaveComplete;

	/// <summary>
	/// Member indicating the number of classes wave 40 has been completed with
	/// </summary>
	public int Wave40CompleteWithClasses;

	/// <summary>
	/// Member indicating the most number of bosses defeated in a single wave
	/// </summary>
	public int BossesDefeatedInSingleWave;

	/// <summary>
	/// Member indicating the number of Hexes discovered by the player
	/// </summary>
	public int HexesDiscovered;

	/// <summary>
	/// Member indicating the number of Enemy Packs discovered by the player
	/// </summary>
	public int EnemyPacksDiscovered;

	/// <summary>
	/// Member indicating the most number of waves defeated by the player without learning a single talent
	/// </summary>
	public int WavesDefeatedWithoutLearningTalent;

	/// <summary>
	/// Member indicating the number of gold starred relics obtained by the player
	/// </summary>
	public int GoldStarredRelics;

	/// <summary>
	/// Member indicating the most number of prisms struck by a single attack
	/// </summary>
	public int PrismsStruckBySingleAttack;

	/// <summary>
	/// Member indicating the number of soulflames created
	/// </summary>
	public int SoulflamesCreated;

	/// <summary>
	/// Member indicating the largest number of shurikens in a single clip
	/// </summary>
	public int ShurikensInSingleClip;

	/// <summary>
	/// Member indicating the number of ninja challenges the player has completed
	/// </summary>
	public int NinjaChallengesComplete;

	/// <summary>
	/// Member indicating whether the player has survived the Endless Nightmare with the ninja class
	/// </summary>
	public int NinjaEternalNightmareSurvived;

	/// <summary>
	/// Member indicating whether the player has completed Ninja Mastery
	/// </summary>
	public int NinjaMasteryComplete;

	/// <summary>
	/// Member indicating the furthest the player has gotten in endless mode on the ninja class
	/// </summary>
	public int NinjaEndlessModeSurvived;

	/// <summary>
	/// Member indicating the highest class level the player has achieved with the ninja class
	/// </summary>
	public int NinjaClassLevel;

	/// <summary>
	/// Member indicating the highest wave the player has reached with all five relics active
	/// </summary>
	public int HighestWaveWithAll5Relics;

	/// <summary>
	/// Member indicating the highest number of relics gold starred on one class
	/// </summary>
	public int RelicsGoldStarredOnSingleClass;

	/// <summary>
	/// Member indicating the number of shots fired with ghost pistols
	/// </summary>
	public int ShotsFiredWithGhostPistols;

	/// <summary>
	/// Attempts to enable the achievement field with the given name if it isn't already enabled and returns a bool indicating whether the achievement was newly enabled
	/// </summary>
	public bool TryUnlockStandaloneAchievementStatus(string achievement_name)
	{
		// The lookup is by exact, case-sensitive field name, so renaming a field orphans every
		// caller that uses the old name.
		FieldInfo standalone_achievement_field = GetStandaloneAchievementField(achievement_name);
		// An unknown name only logs and returns false, and the data stays unchanged.
		if (standalone_achievement_field == null)
		{
			Debug.LogError("Trying to set achievement that doesn't exist with name: " + achievement_name);
			return false;
		}
		
		// The name must belong to a bool field. An int statistic name passes the lookup but fails
		// this cast.
		if((bool)standalone_achievement_field.GetValue(this))
		{
			// Already unlocked returns false, so true is reported only on the first unlock.
			return false;
		}

		// Only the in-memory value changes here. Writing it to disk is left to the caller.
		standalone_achievement_field.SetValue(this, true);
		return true;
	}

	/// <summary>
	/// Attempts to increment the statistic with the given name by the given amount and returns a bool indicating whether the statistic was newly updated due to the new value being greater
	/// </summary>
	public bool TryIncrementStatistic(string statistic_name, int increment)
	{
		// The lookup here is only to read the current value. TrySetStatistic looks the field up
		// again before writing.
		FieldInfo statistic_field = GetStatisticField(statistic_name);
		if (statistic_field == null)
		{
			Debug.LogError("Trying to increment statistic that doesn't exist with name: " + statistic_name);
			return false;
		}
		
		// The name must belong to an int field. An achievement name passes the lookup but fails
		// this cast.
		int current_value = (int)statistic_field.GetValue(this);
		// The sum only sticks if it beats the current value, so a zero or negative increment
		// returns false. In the default unchecked context, a sum past int.MaxValue wraps negative
		// and is rejected the same way.
		return TrySetStatistic(statistic_name, current_value + increment);
	}

	/// <summary>
	/// Attempts to set the value of the statistic with the given name to the given new value if it is also greater than the current value
	/// </summary>
	public bool TrySetStatistic(string statistic_name, int new_value)
	{
		// An unknown name logs and returns false without changing anything.
		FieldInfo statistic_field = GetStatisticField(statistic_name);
		if (statistic_field == null)
		{
			Debug.LogError("Trying to increment statistic that doesn't exist with name: " + statistic_name);
			return false;
		}
		
		int current_value = (int)statistic_field.GetValue(this);
		// Strictly greater: an equal or lower value is ignored and returns false. Through this
		// method statistics only ever rise.
		if(current_value < new_value)
		{
			statistic_field.SetValue(this, new_value);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Gets the bool value of the field with the given name
	/// </summary>
	public bool GetStandaloneAchievementStatus(string achievement_name)
	{
		FieldInfo standalone_achievement_field = GetStandaloneAchievementField(achievement_name);
		if (standalone_achievement_field == null)
		{
			// A missing field reads as false, which callers cannot tell apart from a locked
			// achievement except through the log.
			Debug.LogError("Trying to get achievement that doesn't exist with name: " + achievement_name);
			return false;
		}
		
		return (bool)standalone_achievement_field.GetValue(this);
	}
	
	/// <summary>
	/// Gets the int value of the field with the given name
	/// </summary>
	public int GetStatisticValue(string statistic_name)
	{
		FieldInfo statistic_field = GetStatisticField(statistic_name);
		if (statistic_field == null)
		{
			Debug.LogError("Trying to get statistic that doesn't exist with name: " + statistic_name);
			// A missing field reads as 0, the same value as an untouched statistic.
			return 0;
		}
		
		return (int)statistic_field.GetValue(this);
	}
	
	/// <summary>
	/// Gets the field with the given name using reflection
	/// </summary>
	private FieldInfo GetStandaloneAchievementField(string achievement_name)
	{
		// Type.GetField(string) returns public fields only. The bool or int distinction is never
		// checked at lookup; it surfaces only in the callers' casts.
		Type type = typeof(PlayerAchievementAndStatisticsData);
		return type.GetField(achievement_name);
	}

	/// <summary>
	/// Gets the field with the given name using reflection
	/// </summary>
	private FieldInfo GetStatisticField(string statistic_name)
	{
		Type type = typeof(PlayerAchievementAndStatisticsData);
		return type.GetField(statistic_name);
	}
}
