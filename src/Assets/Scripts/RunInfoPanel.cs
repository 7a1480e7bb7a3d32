using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RunInfoPanel : Panel
{
	/// <summary>
	/// Maps a representative talent instance to how many talents of its kind were purchased;
	/// rebuilt by RefreshTalents and read by DisplayCombinedTalents.
	/// </summary>
	private Dictionary<Talent, int> combinedTalents = new Dictionary<Talent, int>();
	/// <summary>
	/// Maps a representative curse instance to its stack count; replaced with a fresh dictionary on
	/// every RefreshEnemyDifficultyBonuses.
	/// </summary>
	private Dictionary<EnemyDifficultyBonus, int> combinedEnemyCurses = new Dictionary<EnemyDifficultyBonus, int>();

	public GameObject EnemyBonuses;
	public GameObject Enemies;
	/// <summary>
	/// Filled once in Awake from the children of EnemyBonuses and Enemies; the number of child
	/// panels caps how many items can show at once.
	/// </summary>
	List<DifficultyBonusPanel> enemyBonusPanels;
	List<EnemyStub> enemyStubs;

	public TMP_Text SeedText;
	public TMP_Text MasteryLevelText;

	// Header row
	public CanvasGroup EnemiesTabButton;
	public CanvasGroup EnemyBonussesTabButton;

	public CanvasGroup StatsTabButton;
	public CanvasGroup ChallengeTabButton;

	// Enemies
	public CanvasGroup EnemiesTab;

	[Header("Curses")]
	public Button ShowNextCursesButton;
	public Button ShowPreviousCursesButton;

	// Difficulty Bonuses
	public CanvasGroup EnemyBonussesTab;

	// Stats
	public CanvasGroup StatsTab;

	// Challenge
	public CanvasGroup ChallengeTab;
	[Header("Talents")]
	public Button ShowNextTalentsButton;
	public Button ShowPreviousTalentsButton;

	// Talents
	public CanvasGroup TalentsTab;
	public CanvasGroup TalentTabButton;
	// Talents stuff
	public GameObject Talents;
	List<TalentTooltipPanel> talentTooltipPanels;


	[Header("Challenge")]
	public TMP_Text ChallengeName;
	public TMP_Text ChallengeDescription;

	[Header("Hexes")]
	public CanvasGroup HexesTab;
	public CanvasGroup HexesTabButton;
	public GameObject HexesParent;
	private List<HexTooltipPanel> hexTooltipPanels;

	[Header("Relics")]
	public CanvasGroup RelicsTab;
	public CanvasGroup RelicsTabButton;
	public GameObject RelicsParent;
	private List<RelicTooltipPanel> relicTooltipPanels;

	private LevelManager levelManager;
	private RunManager runManager;
	private ChallengeManager challengeManager;
	private WavesModeManager wavesModeManager;

	/// <summary>
	/// Index into the combined talents of the entry shown in the first tooltip panel; kept between
	/// 0 and GetTalentMaximumStartPosition and reset to 0 on each refresh.
	/// </summary>
	private int talentStartIndex;
	/// <summary>
	/// Paging moves by one row, while TALENTS_PER_GRID sets how far the start index may go before
	/// the last entry leaves the window.
	/// </summary>
	private const int TALENTS_PER_ROW = 3;
    private const int TALENTS_PER_GRID = 12;


	private int curseStartIndex;
	private const int CURSES_PER_ROW = 3;
	private const int CURSES_PER_GRID = 12;

	/// <summary>
	/// Unselected tab buttons are dimmed to this alpha rather than hidden, so they stay visible and
	/// clickable.
	/// </summary>
	private const float TAB_HIDDEN_ALPHA = 0.75f;

	/// <summary>
	/// Managers are cached and child panels collected once here, so panels added later are not
	/// picked up; the Enemies tab is selected as the starting view.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		levelManager = Manager.Get< LevelManager >();
		runManager = Manager.Get< RunManager >();
		challengeManager = Manager.Get<ChallengeManager>();
		wavesModeManager = Manager.Get<WavesModeManager>();

		enemyBonusPanels = EnemyBonuses.GetComponentsInChildren<DifficultyBonusPanel>().ToList();
		enemyStubs = Enemies.GetComponentsInChildren<EnemyStub>().ToList();
		talentTooltipPanels = Talents.GetComponentsInChildren<TalentTooltipPanel>().ToList();
		hexTooltipPanels = HexesParent.GetComponentsInChildren<HexTooltipPanel>().ToList();
		relicTooltipPanels = RelicsParent.GetComponentsInChildren<RelicTooltipPanel>().ToList();

		OnEnemiesTabPressed();
	}

	protected override void Update()
	{
		base.Update();

		if (Input.GetKeyDown(KeyCode.I) && Hidden)
		{
			if (!levelManager.Paused)
			{
				levelManager.TogglePause();
			}

			Show();
		}

		if (!CanAcceptInput)
		{
			return;
		}

		// Next-tab order is Enemies, curses, Talents, Stats, Challenge in Standard mode, or
		// Enemies, Hexes, Relics, Talents, Stats, Challenge otherwise. Visible tabs have alpha 1
		// and hidden ones 0, so 0.5 picks the current one. From Stats the press does nothing when
		// no challenge is in progress, because OnChallengeTabPressed returns early.
		if (InputManager.TalentedActionSet.SelectNextTab.WasPressed)
		{
			if (EnemiesTab.alpha > 0.5f)
			{
				if (runManager.GameMode == GameMode.Standard)
				{
					OnEnemyDifficultyBonusTabPressed();
				}
				else
				{
					OnHexesTabPressed();
				}
			}
			else if (HexesTab.alpha > 0.5f)
			{
				OnRelicsTabPressed();
			}
			else if (EnemyBonussesTab.alpha > 0.5f || RelicsTab.alpha > 0.5f)
			{
				OnTalentsTabPressed();
			}
			else if (TalentsTab.alpha > 0.5f)
			{
				OnStatsTabPressed();
			}
			else if (StatsTab.alpha > 0.5f)
			{
				OnChallengeTabPressed();
			}
		}

		// Walks the same order backwards; from Talents it goes to curses in Standard mode and to
		// Relics otherwise.
		if (InputManager.TalentedActionSet.SelectPreviousTab.WasPressed)
		{
			if (ChallengeTab.alpha > 0.5f)
			{
				OnStatsTabPressed();
			}
			else if (StatsTab.alpha > 0.5f)
			{
				OnTalentsTabPressed();
			}
			else if (TalentsTab.alpha > 0.5f)
			{
				if (runManager.GameMode == GameMode.Standard)
				{
					OnEnemyDifficultyBonusTabPressed();
				}
				else
				{
					OnRelicsTabPressed();
				}
			}
			else if (RelicsTab.alpha > 0.5f)
			{
				OnHexesTabPressed();
			}
			else if (EnemyBonussesTab.alpha > 0.5f || HexesTab.alpha > 0.5f)
			{
				OnEnemiesTabPressed();
			}
		}

		// The page keys act on whichever of the Talents or curses tab is showing; the tab handlers
		// keep at most one of them at nonzero alpha.
		if (InputManager.TalentedActionSet.ShowNextTalents.WasPressed)
		{
			if (TalentsTab.alpha > 0)
			{
				OnShowNextTalentsPressed();
			}
			if (EnemyBonussesTab.alpha > 0)
			{
				OnShowNextCursesPressed();
			}
		}

		if (InputManager.TalentedActionSet.ShowPreviousTalents.WasPressed)
		{
			if (TalentsTab.alpha > 0)
			{
				OnShowPreviousTalentsPressed();
			}
			if (EnemyBonussesTab.alpha > 0)
			{
				OnShowPreviousCursesPressed();
			}
		}
	}

	public override void Show()
	{
		// The localized strings are format patterns; the seed or mastery level fills their first
		// placeholder.
		var seedText = localizationManager.GetLocalizedValue("General-SeedX");
		SeedText.text = string.Format(seedText, runManager.RunSeed.ToString());

		if (runManager.GameMode == GameMode.Standard)
		{
			var masteryLevelText = localizationManager.GetLocalizedValue("General-MasteryX");
			MasteryLevelText.text = string.Format(masteryLevelText, runManager.MasteryLevel.ToString());
		}
		else
		{
			MasteryLevelText.text = localizationManager.GetLocalizedValue("General-Waves");
		}

		base.Show();

		// Every content list is rebuilt on each open, so values changed since the last open are
		// shown and talent paging starts again from the top.
		RefreshEnemies();
		RefreshEnemyDifficultyBonuses();
		RefreshTalents();
		RefreshChallenge();
		RefreshHexes();
		RefreshRelics();
	}

	public void OnEnemiesTabPressed()
	{
		EnemiesTab.alpha = 1;
		EnemyBonussesTab.alpha = 0;
		// Only the curses and Talents tabs toggle blocksRaycasts, so their paging buttons do not
		// take clicks while those tabs are hidden.
		EnemyBonussesTab.blocksRaycasts = false;
		TalentsTab.alpha = 0;
		TalentsTab.blocksRaycasts = false;
		StatsTab.alpha = 0;
		ChallengeTab.alpha = 0;
		HexesTab.alpha = 0;
		RelicsTab.alpha = 0;

		EnemiesTabButton.alpha = 1;
		EnemyBonussesTabButton.alpha = TAB_HIDDEN_ALPHA;
		TalentTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatsTabButton.alpha = TAB_HIDDEN_ALPHA;
		ChallengeTabButton.alpha = TAB_HIDDEN_ALPHA;
		HexesTabButton.alpha = TAB_HIDDEN_ALPHA;
		RelicsTabButton.alpha = TAB_HIDDEN_ALPHA;
	}

	public void OnEnemyDifficultyBonusTabPressed()
	{
		// Curses only exist in Standard mode; in other modes the press leaves the current tab
		// unchanged.
		if (runManager.GameMode != GameMode.Standard)
		{
			return;
		}

		EnemiesTab.alpha = 0;
		EnemyBonussesTab.alpha = 1;
		EnemyBonussesTab.blocksRaycasts = true;
		TalentsTab.alpha = 0;
		TalentsTab.blocksRaycasts = false;
		StatsTab.alpha = 0;
		ChallengeTab.alpha = 0;
		HexesTab.alpha = 0;
		RelicsTab.alpha = 0;

		EnemiesTabButton.alpha = TAB_HIDDEN_ALPHA;
		EnemyBonussesTabButton.alpha = 1;
		TalentTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatsTabButton.alpha = TAB_HIDDEN_ALPHA;
		ChallengeTabButton.alpha = TAB_HIDDEN_ALPHA;
		HexesTabButton.alpha = TAB_HIDDEN_ALPHA;
		RelicsTabButton.alpha = TAB_HIDDEN_ALPHA;
	}

	public void OnTalentsTabPressed()
	{
		EnemiesTab.alpha = 0;
		EnemyBonussesTab.alpha = 0;
		EnemyBonussesTab.blocksRaycasts = false;
		TalentsTab.alpha = 1;
		TalentsTab.blocksRaycasts = true;
		StatsTab.alpha = 0;
		ChallengeTab.alpha = 0;
		HexesTab.alpha = 0;
		RelicsTab.alpha = 0;

		EnemiesTabButton.alpha = TAB_HIDDEN_ALPHA;
		EnemyBonussesTabButton.alpha = TAB_HIDDEN_ALPHA;
		TalentTabButton.alpha = 1;
		StatsTabButton.alpha = TAB_HIDDEN_ALPHA;
		ChallengeTabButton.alpha = TAB_HIDDEN_ALPHA;
		HexesTabButton.alpha = TAB_HIDDEN_ALPHA;
		RelicsTabButton.alpha = TAB_HIDDEN_ALPHA;
	}

	public void OnStatsTabPressed()
	{
		EnemiesTab.alpha = 0;
		EnemyBonussesTab.alpha = 0;
		EnemyBonussesTab.blocksRaycasts = false;
		TalentsTab.alpha = 0;
		TalentsTab.blocksRaycasts = false;
		StatsTab.alpha = 1;
		ChallengeTab.alpha = 0;
		HexesTab.alpha = 0;
		RelicsTab.alpha = 0;

		EnemiesTabButton.alpha = TAB_HIDDEN_ALPHA;
		EnemyBonussesTabButton.alpha = TAB_HIDDEN_ALPHA;
		TalentTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatsTabButton.alpha = 1;
		ChallengeTabButton.alpha = TAB_HIDDEN_ALPHA;
		HexesTabButton.alpha = TAB_HIDDEN_ALPHA;
		RelicsTabButton.alpha = TAB_HIDDEN_ALPHA;
	}

	public void OnChallengeTabPressed()
	{
		// Without a running challenge the tab keeps its current selection; RefreshChallenge also
		// deactivates its button in that case.
		if (!challengeManager.ChallengeIsInProgress)
		{
			return;
		}

		EnemiesTab.alpha = 0;
		EnemyBonussesTab.alpha = 0;
		EnemyBonussesTab.blocksRaycasts = false;
		TalentsTab.alpha = 0;
		TalentsTab.blocksRaycasts = false;
		StatsTab.alpha = 0;
		ChallengeTab.alpha = 1;
		HexesTab.alpha = 0;
		RelicsTab.alpha = 0;

		EnemiesTabButton.alpha = TAB_HIDDEN_ALPHA;
		EnemyBonussesTabButton.alpha = TAB_HIDDEN_ALPHA;
		TalentTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatsTabButton.alpha = TAB_HIDDEN_ALPHA;
		ChallengeTabButton.alpha = 1;
		HexesTabButton.alpha = TAB_HIDDEN_ALPHA;
		RelicsTabButton.alpha = TAB_HIDDEN_ALPHA;
	}

	public void OnHexesTabPressed()
	{
		// Hexes and relics only apply to Waves mode, so the press is ignored in any other mode.
		if (runManager.GameMode != GameMode.Waves)
		{
			return;
		}

		EnemiesTab.alpha = 0;
		EnemyBonussesTab.alpha = 0;
		EnemyBonussesTab.blocksRaycasts = false;
		TalentsTab.alpha = 0;
		TalentsTab.blocksRaycasts = false;
		StatsTab.alpha = 0;
		ChallengeTab.alpha = 0;
		HexesTab.alpha = 1;
		RelicsTab.alpha = 0;

		EnemiesTabButton.alpha = TAB_HIDDEN_ALPHA;
		EnemyBonussesTabButton.alpha = TAB_HIDDEN_ALPHA;
		TalentTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatsTabButton.alpha = TAB_HIDDEN_ALPHA;
		ChallengeTabButton.alpha = TAB_HIDDEN_ALPHA;
		HexesTabButton.alpha = 1;
		RelicsTabButton.alpha = TAB_HIDDEN_ALPHA;
	}

	public void OnRelicsTabPressed()
	{
		if (runManager.GameMode != GameMode.Waves)
		{
			return;
		}

		EnemiesTab.alpha = 0;
		EnemyBonussesTab.alpha = 0;
		EnemyBonussesTab.blocksRaycasts = false;
		TalentsTab.alpha = 0;
		TalentsTab.blocksRaycasts = false;
		StatsTab.alpha = 0;
		ChallengeTab.alpha = 0;
		HexesTab.alpha = 0;
		RelicsTab.alpha = 1;

		EnemiesTabButton.alpha = TAB_HIDDEN_ALPHA;
		EnemyBonussesTabButton.alpha = TAB_HIDDEN_ALPHA;
		TalentTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatsTabButton.alpha = TAB_HIDDEN_ALPHA;
		ChallengeTabButton.alpha = TAB_HIDDEN_ALPHA;
		HexesTabButton.alpha = TAB_HIDDEN_ALPHA;
		RelicsTabButton.alpha = 1;
	}

	/// <summary>
	/// Largest start index that still fills the whole grid; with 17 combined talents it is 17 - 12
	/// = 5, and with 12 or fewer it is 0, which disables paging.
	/// </summary>
	private int GetTalentMaximumStartPosition()
	{
		return Mathf.Max(0, combinedTalents.Count - TALENTS_PER_GRID);
	}

	private int GetCurseMaximumStartPosition()
	{
		return Mathf.Max(0, combinedEnemyCurses.Count - CURSES_PER_GRID);
	}

	public void OnShowNextTalentsPressed()
	{
		var maximumStartPosition = GetTalentMaximumStartPosition();

		// With 17 talents the start index moves 0, 3, 5 and then stays at 5 because of the clamp;
		// going back from 5 gives 2, then 0.
		talentStartIndex = Mathf.Clamp(talentStartIndex + TALENTS_PER_ROW, 0, maximumStartPosition);

		DisplayCombinedTalents();
	}

	public void OnShowPreviousTalentsPressed()
	{
		var maximumStartPosition = GetTalentMaximumStartPosition();

		talentStartIndex = Mathf.Clamp(talentStartIndex - TALENTS_PER_ROW, 0, maximumStartPosition);

		DisplayCombinedTalents();
	}

	public void OnShowNextCursesPressed()
	{
		var maximumStartPosition = GetCurseMaximumStartPosition();

		curseStartIndex = Mathf.Clamp(curseStartIndex + CURSES_PER_ROW, 0, maximumStartPosition);

		DisplayCombinedEnemyCurses();
	}

	public void OnShowPreviousCursesPressed()
	{
		var maximumStartPosition = GetCurseMaximumStartPosition();

		curseStartIndex = Mathf.Clamp(curseStartIndex - CURSES_PER_ROW, 0, maximumStartPosition);

		DisplayCombinedEnemyCurses();
	}

	/// <summary>
	/// Outside Waves mode the tab button is deactivated and the hex panels are left untouched.
	/// </summary>
	private void RefreshHexes()
	{
		if (runManager.GameMode != GameMode.Waves)
		{
			HexesTabButton.gameObject.SetActive(false);
			return;
		}

		var hexes = wavesModeManager.ActiveHexes;

		for (int i = 0; i < hexTooltipPanels.Count; i++)
		{
			var panel = hexTooltipPanels[i];

			// This is i >= hexes.Count, so with no active hexes every panel is hidden; hexes
			// beyond the number of panels are not shown.
			if (i > hexes.Count - 1)
			{
				panel.Hide();
				continue;
			}
			panel.ShowHex(hexes[i]);
		}
	}

	private void RefreshRelics()
	{
		if (runManager.GameMode != GameMode.Waves)
		{
			RelicsTabButton.gameObject.SetActive(false);
			return;
		}

		var relics = Manager.Get<MasteryManager>().RelicsEnabledForRun;

		for (int i = 0; i < relicTooltipPanels.Count; i++)
		{
			var panel = relicTooltipPanels[i];

			if (i > relics.Count - 1)
			{
				panel.Hide();
				continue;
			}
			panel.Refresh(relics[i]);
		}
	}

	/// <summary>
	/// Challenge name and description are copied only when a challenge is running.
	/// </summary>
	private void RefreshChallenge()
	{
		if (!challengeManager.ChallengeIsInProgress)
		{
			ChallengeTabButton.gameObject.SetActive(false);
			return;
		}

		ChallengeName.text = challengeManager.CurrentChallenge.ChallengeName;
		ChallengeDescription.text = challengeManager.CurrentChallenge.ChallengeDescription;
	}

	private void RefreshTalents()
	{
		talentStartIndex = 0;
		combinedTalents.Clear();

		var characterSheet = runManager.CharacterSheet;
		// Sorting puts ability talents first with a score of 100, then the rest by descending
		// rarity, so the representative kept for each type is the first one met in that order.
		var talentsToCombine = characterSheet.PurchasedTalents.OrderByDescending(t => t.IsAbilityTalent ? 100 : (float)t.Rarity).ToList();

		for (int i = 0; i < talentsToCombine.Count; i++)
		{
			var talent = talentsToCombine[i];

			// These two talent kinds are left out of the list altogether.
			if (talent is ExitPortalTalent || talent is DiscoverTalentPackageTalent)
			{
				continue;
			}
			// Each ability-gain talent gets its own entry with count 1 instead of being stacked by
			// type.
			if (talent is AbilityGainTalent)
			{
				combinedTalents.Add(talent, 1);
			}
			else
			{
				// Other talents stack by exact runtime type: the first talent of a type becomes
				// the key and later ones only raise its count, so three copies of one type show as
				// one entry with count 3.
				var key = combinedTalents.Keys.FirstOrDefault(b => b.GetType() == talent.GetType());

				if (key != null)
				{
					combinedTalents[key]++;
				}
				else
				{
					combinedTalents.Add(talent, 1);
				}
			}
		}

		DisplayCombinedTalents();
	}

	private void DisplayCombinedTalents()
	{
		var talentsToShow = combinedTalents.ToList();

		for (int i = 0; i < talentTooltipPanels.Count; i++)
		{
			var tooltipPanel = talentTooltipPanels[i];
			// Panel i shows combined entry talentStartIndex + i; panels past the last entry get a
			// null talent, which clears them.
			var index = talentStartIndex + i;

			if (index < talentsToShow.Count)
			{
				var kvp = talentsToShow[index];
				tooltipPanel.CurrentlyHoveredTalent = kvp.Key;
				tooltipPanel.Count = kvp.Value;
			}
			else
			{
				tooltipPanel.CurrentlyHoveredTalent = null;
			}
		}

		// The next button turns off once the window reaches the maximum start, the previous button
		// at index 0.
		ShowNextTalentsButton.interactable = talentStartIndex < GetTalentMaximumStartPosition();
		ShowPreviousTalentsButton.interactable = talentStartIndex > 0;
	}

	/// <summary>
	/// Stub i shows the i-th current enemy; surplus stubs are set to null, and enemies beyond the
	/// number of stubs are not shown.
	/// </summary>
	private void RefreshEnemies()
	{
		var enemies = levelManager.CurrentEnemies.Select(s => s.Enemy).ToList();
		for (int i = 0; i < enemyStubs.Count; i++)
		{
			var enemyStub = enemyStubs[i];
			if (i < enemies.Count)
			{
				var enemy = enemies[i];
				enemyStub.SetEnemy(enemy);
			}
			else
			{
				enemyStub.SetEnemy(null);
			}
		}
	}

	/// <summary>
	/// Outside Standard mode the curses tab button is deactivated and no curses are collected.
	/// </summary>
	private void RefreshEnemyDifficultyBonuses()
	{
		if (runManager.GameMode != GameMode.Standard)
		{
			EnemyBonussesTabButton.gameObject.SetActive(false);
			return;
		}
		var enemyDifficultyBonuses = levelManager.EnemyDifficultyBonuses;

		combinedEnemyCurses = new Dictionary<EnemyDifficultyBonus, int>();

		for (int i = 0; i < enemyDifficultyBonuses.Count; i++)
		{
			var bonus = enemyDifficultyBonuses[i];

			// We don't display masters effect bonuses.
			if (bonus.AddedByMastery)
			{
				continue;
			}

			// With locked enemies left, each add-new-enemy-type curse keeps its own entry.
			// Otherwise they fold into one entry whose count stays at 1, while other curse types
			// stack by runtime type and count each copy.
			bool isAddNewEnemyBonus = bonus is AddNewEnemyTypeDifficultyBonus;

			if (isAddNewEnemyBonus && levelManager.LockedEnemies.Count > 0)
			{
				combinedEnemyCurses.Add(bonus, 1);
			}
			else
			{
				var key = combinedEnemyCurses.Keys.FirstOrDefault(b => b.GetType() == bonus.GetType());
				if (key != null)
				{
					if (!isAddNewEnemyBonus)
						combinedEnemyCurses[key]++;
				}
				else
				{
					combinedEnemyCurses.Add(bonus, 1);
				}
			}
		}

		DisplayCombinedEnemyCurses();
	}

	private void DisplayCombinedEnemyCurses()
	{
		// Entries are re-sorted by descending rarity on every display, so paging walks the rarity
		// order and not insertion order.
		var curseToDisplay = combinedEnemyCurses.ToList().OrderByDescending(b => b.Key.EnemyBonusRarity).ToList();

		for (int i = 0; i < enemyBonusPanels.Count; i++)
		{
			var bonusPanel = enemyBonusPanels[i];

			if (i < curseToDisplay.Count)
			{
				// Panel i shows the sorted entry at curseStartIndex + i; panels past the number of
				// entries are cleared with a null curse and count 0.
				var kvp = curseToDisplay[i + curseStartIndex];
				bonusPanel.ShowDifficultyBonus(kvp.Key, kvp.Value);
			}
			else
			{
				bonusPanel.ShowDifficultyBonus(null, 0);
			}
		}

		ShowNextCursesButton.interactable = curseStartIndex < GetCurseMaximumStartPosition();
		ShowPreviousCursesButton.interactable = curseStartIndex > 0;
	}

	/// <summary>
	/// Closing goes through the base Hide; this method does not touch the pause state set when the
	/// panel opened.
	/// </summary>
	public void OnExitPressed()
	{
		Hide();
	}
}
