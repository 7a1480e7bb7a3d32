/*
 * Clock display that lights one segment for the current part of the day, swaps the day and night
 * icon on combat, shows the current night, and during an endless nightmare shows elapsed time
 * instead. For any game mode other than 0, the panel deactivates its own game object, either at
 * Awake or when the mode is later set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TimeClockPanel : Panel
{
	public List<Image> TimeSegments = new List<Image>();

	public Image DayNightIcon;

	public Sprite DaySprite;

	public Sprite NightSprite;

	[Header("Current Night")]
	public GameObject CurrentNightStub;

	public TMP_Text CurrentNightText;

	[Header("Eternal Nightmare")]
	public GameObject EternalNightmareStub;

	public TMP_Text EternalNightmareText;

	private LevelManager levelManager;

	private EndlessNightmareManager endlessNightmareManager;

	public override bool ShownByDefault => true;

	protected override void Awake()
	{
		base.Awake();
		levelManager = Manager.Get<LevelManager>();
		endlessNightmareManager = Manager.Get<EndlessNightmareManager>();
		RunManager runManager = Manager.Get<RunManager>();
		// Applies an already-set mode at once; otherwise waits for the mode to be set.
		if (runManager.GameModeIsSet)
		{
			OnGameModeSet(runManager.GameMode);
		}
		else
		{
			runManager.OnGameModeSet.AddListener(OnGameModeSet);
		}
	}

	private void OnGameModeSet(GameMode game_mode)
	{
		if (game_mode != 0)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	protected override void Update()
	{
		base.Update();
		DayNightIcon.sprite = (levelManager.CombatInProgress ? NightSprite : DaySprite);
		// Progress runs 0 to 1 over the day. With 8 segments, TimePerDay 120 and TimeUntilDayEnds
		// 45, progress is 0.625, Lerp gives 5 and index 4 is lit. At progress 0 the index is -1,
		// so no segment shows; in PostDay none shows either.
		float dayProgress = 1f - Mathf.Clamp01(levelManager.TimeUntilDayEnds / levelManager.TimePerDay);
		int activeSegmentIndex = -1;
		if (levelManager.CurrentLevelPhase != LevelPhase.PostDay)
		{
			activeSegmentIndex = Mathf.RoundToInt(Mathf.Lerp(0f, TimeSegments.Count, dayProgress)) - 1;
		}
		for (int i = 0; i < TimeSegments.Count; i++)
		{
			TimeSegments[i].gameObject.SetActive(activeSegmentIndex == i);
		}
		// The displayed night never exceeds NightsPerRun.
		int displayedNight = Mathf.Min(levelManager.CurrentNight, levelManager.NightsPerRun);
		CurrentNightText.text = displayedNight.ToString();
		EternalNightmareStub.SetActive(endlessNightmareManager.InProgress);
		if (endlessNightmareManager.InProgress)
		{
			float timeElapsed = endlessNightmareManager.TimeElapsed;
			// 125.7 seconds gives 2 minutes and 5 seconds, shown as 2:05.
			int minutes = Mathf.FloorToInt(timeElapsed / 60f);
			int seconds = Mathf.FloorToInt(timeElapsed - (float)(minutes * 60));
			EternalNightmareText.text = $"{minutes:0}:{seconds:00}";
			DayNightIcon.gameObject.SetActive(value: false);
			CurrentNightStub.gameObject.SetActive(value: false);
		}
	}
}
