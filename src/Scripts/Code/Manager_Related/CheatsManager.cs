/*
 * Debug cheat hotkeys that change the running game directly through the shared managers. Awake
 * caches each manager through Manager.Get, so those managers must be registered before this Awake
 * runs. Each Update*Cheats method checks this frame's key presses with Input.GetKeyDown and edits
 * the character sheet, enemies, save data or UI. Modifier keys scale most effects: Shift usually
 * multiplies the amount, Control usually picks a different mode, and Tab picks a night preset. The
 * F-key properties report which cheat group's key is held down, and the static fields carry state
 * across instances and calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class CheatsManager : Manager
{
	/// <summary>
	/// Static event for shop rerolls: the number keys raise it with 0, 1, 2 or -1, and its
	/// listeners decide what each index means.
	/// </summary>
	public static UnityEvent<int> OnRerollRequested = new UnityEvent<int>();

	public static bool IgnoreChallengeUnlocks = false;

	/// <summary>
	/// Counts the prisms spawned with the P environment cheat, so each new prism lands one step
	/// further east. It is static, so the count is shared across instances.
	/// </summary>
	private static int prismsAdded = 0;

	private LevelManager levelManager;

	private RunManager runManager;

	private TalentManager talentManager;

	private UIManager uiManager;

	private GameFlowManager gameFlowManager;

	private InputManager inputManager;

	private LootManager lootManager;

	private WavesModeManager wavesModeManager;

	/// <summary>
	/// Set by code outside this class; the C meta cheat without Shift marks this challenge
	/// completed, and does nothing while it is null.
	/// </summary>
	public static ChallengeData MostRecentlySelectedChallenge;

	private bool shiftHeld => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

	private bool controlHeld => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

	private bool tabHeld => Input.GetKey(KeyCode.Tab);

	public static bool GeneralCheatsActive => Input.GetKey(KeyCode.F6);

	public static bool EnvironmentCheatsActive => Input.GetKey(KeyCode.F7);

	public static bool StatCheatsActive => Input.GetKey(KeyCode.F8);

	public static bool MetaGameCheatsActive => Input.GetKey(KeyCode.F4);

	public static bool StatusEffectsActive => Input.GetKey(KeyCode.F3);

	protected override void Awake()
	{
		base.Awake();
		gameFlowManager = Manager.Get<GameFlowManager>();
		levelManager = Manager.Get<LevelManager>();
		runManager = Manager.Get<RunManager>();
		talentManager = Manager.Get<TalentManager>();
		uiManager = Manager.Get<UIManager>();
		inputManager = Manager.Get<InputManager>();
		lootManager = Manager.Get<LootManager>();
		wavesModeManager = Manager.Get<WavesModeManager>();
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Gives every living enemy one new status effect per key: B Burning, F Frostbite, R Feared, P
	/// Poisoned, C Confused. Each enemy gets its own new instance, and TryAddStatusEffect may
	/// refuse it.
	/// </summary>
	private void UpdateStatusEffectsCheats()
	{
		if (Input.GetKeyDown(KeyCode.B))
		{
			for (int i = 0; i < levelManager.LivingEnemyUnits.Count; i++)
			{
				levelManager.LivingEnemyUnits[i].TryAddStatusEffect(new BurningStatusEffect());
			}
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			for (int j = 0; j < levelManager.LivingEnemyUnits.Count; j++)
			{
				levelManager.LivingEnemyUnits[j].TryAddStatusEffect(new FrostbiteStatusEffect());
			}
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			for (int k = 0; k < levelManager.LivingEnemyUnits.Count; k++)
			{
				levelManager.LivingEnemyUnits[k].TryAddStatusEffect(new FearedStatusEffect());
			}
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			for (int l = 0; l < levelManager.LivingEnemyUnits.Count; l++)
			{
				levelManager.LivingEnemyUnits[l].TryAddStatusEffect(new PoisonedStatusEffect());
			}
		}
		if (Input.GetKeyDown(KeyCode.C))
		{
			for (int m = 0; m < levelManager.LivingEnemyUnits.Count; m++)
			{
				levelManager.LivingEnemyUnits[m].TryAddStatusEffect(new ConfusedStatusEffect());
			}
		}
	}

	private void UpdateStatCheats()
	{
		if (Input.GetKeyDown(KeyCode.D))
		{
			runManager.CharacterSheet.AttackDamage += (shiftHeld ? 100 : 1);
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			runManager.CharacterSheet.AbilityPowerMultiplier += (shiftHeld ? 100 : 1);
		}
		if (Input.GetKeyDown(KeyCode.C))
		{
			// Visits only the first active clan; if there are no active clans, FirstOrDefault
			// returns null and nothing happens.
			Clan selectedClan = runManager.ActiveClans.FirstOrDefault();
			if (selectedClan != null)
			{
				runManager.VisitClan(selectedClan);
			}
		}
		if (Input.GetKeyDown(KeyCode.L))
		{
			runManager.CharacterSheet.Luck += (shiftHeld ? 1f : 0.1f);
		}
		if (Input.GetKeyDown(KeyCode.O))
		{
			runManager.CharacterSheet.ForceOrbitalArrows = true;
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			runManager.CharacterSheet.ShopLegendaryProbability = 1f;
		}
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			OnRerollRequested?.Invoke(0);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			OnRerollRequested?.Invoke(1);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			OnRerollRequested?.Invoke(2);
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			OnRerollRequested?.Invoke(-1);
		}
		// Buys every talent it can in repeated passes. A talent that only becomes purchasable
		// after others are bought is caught in a later pass, so Shift's 100 passes reach deeper
		// than the default 10.
		if (Input.GetKeyDown(KeyCode.T))
		{
			// Pushes spent points far negative only once, while the count is still non-negative,
			// so a second press does not subtract again.
			if (runManager.TalentPointsSpent >= 0)
			{
				runManager.TalentPointsSpent -= 1000000000;
			}
			int purchaseRounds = (shiftHeld ? 100 : 10);
			List<Talent> talents = talentManager.TalentsByIndex.Values.Where((Talent t) => t.Rarity != TalentRarity.Portal && t.Rarity != TalentRarity.TalentPackage).ToList();
			for (int i = 0; i < purchaseRounds; i++)
			{
				// The loop walks a ToList snapshot, which lets bought talents be removed from the
				// working list during the loop. Later passes then only look at talents still left.
				foreach (Talent talent in talents.Where((Talent t) => !t.Purchased && t.CanBePurchased).ToList())
				{
					talentManager.TryPurchaseTalent(talent);
					talents.Remove(talent);
				}
			}
		}
	}

	private void UpdatEnvironmentCheats()
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			int gravestoneCount = 1;
			if (shiftHeld)
			{
				gravestoneCount = 10;
			}
			for (int i = 0; i < gravestoneCount; i++)
			{
				SummonerClass.SpawnGravestoneRandomlyInDirection(InputManager.GetRandomDirection());
			}
		}
		// Class-specific summons come first, and the early return skips the generic orbitals:
		// Bandit gets ghost pistols, Ninja gets soulflames, and any other class gets orbitals.
		// Shift gives 10 instead of 1.
		if (Input.GetKeyDown(KeyCode.O))
		{
			InputManager input = Manager.Get<InputManager>();
			if (runManager.CharacterClass is BanditClass)
			{
				if (shiftHeld)
				{
					BanditClass.CreateGhostPistolGroup(10, input.CurrentInputDirection);
				}
				else
				{
					BanditClass.CreateGhostPistol(input.CurrentInputDirection);
				}
				return;
			}
			if (runManager.CharacterClass is NinjaClass)
			{
				if (shiftHeld)
				{
					NinjaClass.CreateSoulflameGroup(10, Direction.East, resetDuration: false);
				}
				else
				{
					NinjaClass.CreateSoulflame(Direction.East, resetDuration: false);
				}
				return;
			}
			int orbitalCount = 1;
			if (shiftHeld)
			{
				orbitalCount = 10;
			}
			runManager.CharacterSheet.AddOrbitals(orbitalCount);
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			runManager.CharacterSheet.AddOrbitalSpeed(0.1f);
		}
		if (Input.GetKeyDown(KeyCode.L))
		{
			lootManager.AddRandomArcherLootObjectToLocation(runManager.PlayerInstance.transform.position + Vector3.right * 4f);
		}
		if (Input.GetKeyDown(KeyCode.K))
		{
			runManager.CharacterSheet.ShotsPerBasicAttack++;
		}
		if (Input.GetKeyDown(KeyCode.B))
		{
			runManager.CharacterSheet.CharacterSize += 0.25f;
		}
		// Spawns threat boss packs, one without Shift and four with Shift. Types are drawn without
		// repeats, and the pool refills once it runs out. Pack i is forced to come from the i-th
		// direction if one exists.
		if (Input.GetKeyDown(KeyCode.F))
		{
			int packCount = (shiftHeld ? 4 : 1);
			List<Direction> directions = InputManager.GetAllDirections();
			List<System.Type> packTypes = new List<System.Type>();
			for (int i = 0; i < packCount; i++)
			{
				if (packTypes.Count <= 0)
				{
					packTypes = WavesModeManager.GetThreatBossPackTypes();
				}
				System.Type packType = packTypes[UnityEngine.Random.Range(0, packTypes.Count)];
				packTypes.Remove(packType);
				EnemyPack enemyPack = (EnemyPack)System.Activator.CreateInstance(packType);
				if (i < directions.Count)
				{
					enemyPack.ForcedDirection = directions[i];
				}
				enemyPack.CreateWave();
			}
		}
		// Draws a debug box on the talent panel at each recorded invalid talent position.
		if (Input.GetKeyDown(KeyCode.T))
		{
			for (int j = 0; j < talentManager.InvalidTalentPositions.Count; j++)
			{
				Vector3 position = talentManager.InvalidTalentPositions[j];
				RectTransform rectTransform = uiManager.GetPanel<TalentPanel>().CreateDebugBox(false).rectTransform;
				rectTransform.anchoredPosition = position;
			}
		}
		if (Input.GetKeyDown(KeyCode.M))
		{
			int missileCount = (shiftHeld ? 25 : 1);
			for (int i = 0; i < missileCount; i++)
			{
				ArcherClass.SpawnHomingMissileInRandomDirection(runManager.PlayerInstance.transform.position);
			}
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			int runeCount = (shiftHeld ? 25 : 1);
			for (int i = 0; i < runeCount; i++)
			{
				AlchemistClass.SpawnRuneRandomlyInDirection(InputManager.GetRandomDirection(), "FieryRune");
			}
		}
		// Starts endless nightmare mode and, if the talent panel is open, moves on to the next day
		// at once.
		if (Input.GetKeyDown(KeyCode.N))
		{
			Manager.Get<EndlessNightmareManager>().StartEndlessNightmareMode();
			TalentPanel panel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
			if (panel.Shown)
			{
				panel.ContinueToNextDay();
			}
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			WizardClass.SummonRandomElementalSpriteInRandomDirection();
		}
		// Only abilities that use charges are touched. Each one gets a permanent bonus and
		// immediately gains the same number of charges: 10, or 100 with Shift.
		if (Input.GetKeyDown(KeyCode.C))
		{
			for (int k = 0; k < runManager.CharacterSheet.AbilityList.Count; k++)
			{
				Ability ability = runManager.CharacterSheet.AbilityList[k];
				if (ability.AbilityUsesCharges)
				{
					int charges = (shiftHeld ? 100 : 10);
					ability.AbilitySpecificChargesAddition += charges;
					ability.GainCharges(charges);
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.P))
		{
			// The Vector2 cast drops the player's z. The spawn distance grows by 1.5 per earlier
			// prism: the first lands 1.5 units east, the second 3.0, the third 4.5.
			Vector3 playerPosition = (Vector2)Manager.Get<RunManager>().PlayerInstance.transform.position;
			float distance = 1.5f + (float)prismsAdded * 1.5f;
			Vector3 offset = (Vector3)InputManager.DirectionVectors[Direction.East] * distance;
			NinjaClass.SpawnPrism(Direction.East, playerPosition + offset);
			prismsAdded++;
		}
	}

	private void UpdateMetaGameCheats()
	{
		// Gives every class a million experience, rebuilds its run data, and sets the save's
		// highest unlocked mastery to 30 and the selected mastery to 5.
		if (Input.GetKeyDown(KeyCode.V))
		{
			for (int i = 0; i < PlayerClass.Classes.Count; i++)
			{
				PlayerClass playerClass = PlayerClass.Classes[i];
				playerClass.ClassData.AddExperience(1000000);
				playerClass.GenerateNewRunData();
			}
			SaveManager.SetHighestMasteryLevelUnlocked(30);
			SaveManager.SetPreviouslySelectedMasteryLevel(5);
		}
		// Control resets the last-selected class to zero experience. Otherwise the class gains one
		// level's worth of experience, or a million with Shift, and then its traits are checked
		// for discovery. Either way, every class rebuilds its run data afterwards.
		if (Input.GetKeyDown(KeyCode.X))
		{
			if (controlHeld)
			{
				SaveManager.GetPreviouslySelectedClass().ClassData.SetExperience(0);
			}
			else
			{
				ClassData classData = SaveManager.GetPreviouslySelectedClass().ClassData;
				classData.AddExperience(shiftHeld ? 1000000 : classData.ExperienceForCurrentLevel);
				SaveManager.GetPreviouslySelectedClass().EnsureTraitDiscovery();
			}
			for (int i = 0; i < PlayerClass.Classes.Count; i++)
			{
				PlayerClass.Classes[i].GenerateNewRunData();
			}
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			Manager.Get<AchievementsManager>().ResetAllAchievements();
		}
		if (Input.GetKeyDown(KeyCode.C))
		{
			if (shiftHeld)
			{
				Manager.Get<ChallengeManager>().CompleteAllChallenges();
			}
			else if (MostRecentlySelectedChallenge != null)
			{
				SaveManager.SetChallengeCompleted(MostRecentlySelectedChallenge);
			}
		}
		// Unlocks the talent and portal compendium entries; Shift also unlocks the hex and enemy
		// pack entries.
		if (Input.GetKeyDown(KeyCode.O))
		{
			StatisticsUtility.UnlockAllTalentCompendiumEntries();
			StatisticsUtility.UnlockAllPortalCompendiumEntries();
			if (shiftHeld)
			{
				StatisticsUtility.UnlockAddHexCompendiumEntries();
				StatisticsUtility.UnlockAllEnemyPackEntries();
			}
		}
		if (Input.GetKeyDown(KeyCode.I))
		{
			IgnoreChallengeUnlocks = !IgnoreChallengeUnlocks;
		}
		if (Input.GetKeyDown(KeyCode.M))
		{
			if (shiftHeld)
			{
				SaveManager.SetHighestMasteryLevelUnlocked(30);
				SaveManager.SetHighestMasteryLevelCompleted(30);
			}
			else
			{
				// Raises the mastery by one and caps it at 30, so 12 becomes 13 and 30 stays 30.
				// Unlocked and completed are set to the same level.
				int masteryLevel = Mathf.Min(30, SaveManager.GetHighestMasteryLevelUnlocked() + 1);
				SaveManager.SetHighestMasteryLevelUnlocked(masteryLevel);
				SaveManager.SetHighestMasteryLevelCompleted(masteryLevel);
			}
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			WorldManager worldManager = Manager.Get<WorldManager>();
			string previouslySelectedWorldReference = SaveManager.GetPreviouslySelectedWorldReference();
			// Switches between the two named worlds; any other saved selection switches to
			// "DemonicConveyorBelt".
			worldManager.SetSelectedWorld((previouslySelectedWorldReference == "DemonicConveyorBelt") ? "BuildABeastFactory" : "DemonicConveyorBelt");
		}
		if (Input.GetKeyDown(KeyCode.W))
		{
			int value = (controlHeld ? 25 : 50);
			SaveManager.GetPreviouslySelectedClass().ClassData.SetWavesSurvived(value);
		}
	}

	private void UpdateGeneralCheats()
	{
		// Later checks override earlier ones, so Tab wins over Control and Control wins over
		// Shift. With no modifier the target equals the current night.
		if (Input.GetKeyDown(KeyCode.Space))
		{
			int targetNights = levelManager.NightsSurvived;
			bool isWavesMode = runManager.GameMode == GameMode.Waves;
			if (shiftHeld)
			{
				targetNights = (isWavesMode ? 48 : 20);
			}
			if (controlHeld)
			{
				targetNights = (isWavesMode ? 34 : 18);
			}
			if (tabHeld)
			{
				targetNights = (isWavesMode ? 22 : 9);
			}
			// Waves mode sets the wave total and clears queued packs before skipping, and returns
			// without granting the night experience below.
			if (isWavesMode)
			{
				wavesModeManager.TotalWavesComplete = targetNights;
				wavesModeManager.ClearPendingPacks();
				levelManager.SkipNight();
				return;
			}
			// Grants experience for one fewer night than was skipped before SkipNight runs.
			// Example: 5 nights survived with Shift gives a target of 20, so 15 nights are skipped
			// and experience for 14 is added. With no modifier this passes -1.
			int nightsSkipped = targetNights - levelManager.NightsSurvived;
			levelManager.NightsSurvived = targetNights;
			runManager.AddExperienceForNightsComplete(nightsSkipped - 1);
			levelManager.SkipNight();
		}
		if (Input.GetKeyDown(KeyCode.L))
		{
			// The multipliers stack: Shift gives 100 times the amount to the next level, Control
			// 1000 times, and both together 100000 times. It is stored in a long.
			long experience = runManager.ExperienceForNextLevelUp;
			if (shiftHeld)
			{
				experience *= 100;
			}
			if (controlHeld)
			{
				experience *= 1000;
			}
			runManager.GainExperience(experience, invoke_level_up: true);
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			// Directional input is turned off exactly while auto-aim is on.
			inputManager.AutoAimEnabled = !inputManager.AutoAimEnabled;
			inputManager.DirectionalInputDisabled = !inputManager.AutoAimEnabled;
		}
		if (Input.GetKeyDown(KeyCode.B))
		{
			// Shift first turns on end-game enemy scaling and endless mode, then the class's
			// overpowered build is added either way.
			if (shiftHeld)
			{
				levelManager.AddEndGameEnemyDifficultyBonuses();
				levelManager.AddAllLockedEnemies();
				levelManager.CurrentEnemyBonusHealthRatio = 5f;
				levelManager.EnemyDamageBonus = 0;
				levelManager.EndlessModeEnabled = true;
			}
			runManager.CharacterClass.AddOverpoweredBuild();
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			if (controlHeld)
			{
				runManager.CharacterSheet.TalentViewDistanceBonusRatio = 0f;
			}
			else
			{
				runManager.CharacterSheet.TalentViewDistanceBonusRatio += (shiftHeld ? 10f : 0.5f);
			}
			// Talent listeners are told to refresh so the new view distance takes effect.
			talentManager.OnTalentsRefreshed?.Invoke();
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
			levelManager.NightsSurvived += (shiftHeld ? 10 : 1);
		}
		if (Input.GetKeyDown(KeyCode.V))
		{
			if (controlHeld)
			{
				for (int i = 0; i < 100; i++)
				{
					runManager.IncrementComboCount();
				}
			}
			else if (shiftHeld)
			{
				for (int j = 0; j < 10; j++)
				{
					runManager.IncrementComboCount();
				}
			}
			else
			{
				runManager.IncrementComboCount();
			}
		}
		if (Input.GetKeyDown(KeyCode.N))
		{
			runManager.PlayerInstance.UseResource(shiftHeld ? 100 : 5);
		}
		// Shift adds 200 maximum and 200 current resource. Then Control gains an amount equal to
		// the current value, for example 30 becomes 60; otherwise 5 more is gained, so Shift alone
		// also gives the extra 5.
		if (Input.GetKeyDown(KeyCode.M))
		{
			if (shiftHeld)
			{
				runManager.AddMaxResource(200);
				runManager.PlayerInstance.GainResource(200);
			}
			if (controlHeld)
			{
				runManager.PlayerInstance.GainResource(runManager.PlayerInstance.Resource.CurrentValue);
			}
			else
			{
				runManager.PlayerInstance.GainResource(5);
			}
		}
		if (Input.GetKeyDown(KeyCode.R))
		{
			List<Ability> abilityList = runManager.CharacterSheet.AbilityList;
			for (int k = 0; k < abilityList.Count; k++)
			{
				abilityList[k].ResetCooldownAndCharges();
			}
		}
		if (Input.GetKeyDown(KeyCode.I))
		{
			runManager.CharacterSheet.RawParryChance = 1f;
		}
		if (Input.GetKeyDown(KeyCode.E))
		{
			levelManager.MaxEnemiesToSpawn = levelManager.MaximumEnemySpawnCap;
			levelManager.MinEnemiesToSpawn = levelManager.MaximumEnemySpawnCap;
		}
		// A combined setup for testing: fast ticks, attacks and cooldowns, huge damage,
		// invincibility and the maximum enemy spawn counts. Shift also speeds up spawns, gives
		// random elite traits and unlocks all enemies.
		if (Input.GetKeyDown(KeyCode.G))
		{
			runManager.CharacterSheet.rawTimeBetweenResourceTicks = 0.1f;
			runManager.CharacterSheet.AbilityCooldownRatio = 0.1f;
			runManager.CharacterSheet.AddAttackDamage(1000);
			runManager.PlayerInstance.GainResource(controlHeld ? runManager.PlayerInstance.Resource.CurrentValue : 200);
			runManager.CharacterSheet.TimeBetweenAttacks = 0.1f;
			runManager.CharacterSheet.ReloadTime = 0.1f;
			runManager.CharacterSheet.ShotsPerBasicAttack = 10;
			runManager.CharacterSheet.IsInvincible = true;
			levelManager.MaxEnemiesToSpawn = levelManager.MaximumEnemySpawnCap;
			levelManager.MinEnemiesToSpawn = levelManager.MaximumEnemySpawnCap;
			if (shiftHeld)
			{
				levelManager.BaseTimeBetweenEnemySpawns = 0.5f;
				levelManager.TestingEliteTrait = EliteTraitType.Random;
				levelManager.AddAllLockedEnemies();
			}
		}
		// Shift+X is left out here, which keeps this reroll apart from Shift-modified X presses.
		if (Input.GetKeyDown(KeyCode.X) && !shiftHeld)
		{
			Talent currentlyHoveredTalent = talentManager.GetCurrentlyHoveredTalent();
			if (currentlyHoveredTalent != null)
			{
				// Rerolls the hovered talent with empty name arguments and TalentRarity.None.
				currentlyHoveredTalent.RerollTalent("", TalentRarity.None, "");
			}
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			runManager.CharacterSheet.IsBlinded = !runManager.CharacterSheet.IsBlinded;
		}
		if (Input.GetKeyDown(KeyCode.U))
		{
			uiManager.ToggleUIShowing();
		}
		// Shift also lowers maximum health by 5; the player then takes 5 damage.
		if (Input.GetKeyDown(KeyCode.Minus))
		{
			if (shiftHeld)
			{
				runManager.RemoveMaxHealth(5);
			}
			runManager.PlayerInstance.TryTakeDamage(5);
		}
		// Shift also raises maximum health by 5; the player then heals 5.
		if (Input.GetKeyDown(KeyCode.Equals))
		{
			if (shiftHeld)
			{
				runManager.AddMaxHealth(5);
			}
			runManager.PlayerInstance.Heal(5);
		}
		// Works only when the current talent structure is tile-based, and then adds one random
		// body tile placement.
		if (Input.GetKeyDown(KeyCode.T) && talentManager.CurrentTalentStructure is TileTalentStructure tileTalentStructure)
		{
			tileTalentStructure.AddRandomTilePlacement(tileTalentStructure.BodyTiles);
		}
		if (Input.GetKeyDown(KeyCode.Y))
		{
			runManager.OnNewTalentPackageDiscovery?.Invoke();
		}
	}
}
