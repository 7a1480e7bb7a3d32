/*
 * Shows a day counter and a segmented time bar from NightInProgress until PostDay, rebuilding both
 * every frame from the level manager. The label is white by default and yellowish while
 * difficulty-up is active. The final-day text and color override both.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DayTimePanel : Panel
{
    public TMP_Text CurrentDayText;
    public Image TimeBar;

    public Color DifficultyUpColor = Color.yellow;
    public Color FinalDayColor = Color.red;

    public List<Sprite> BarSprites = new List<Sprite>();

    private LevelManager levelManager;

    protected override void Awake()
    {
        base.Awake();
        levelManager = Manager.Get<LevelManager>();
        levelManager.OnLevelPhaseEntered.AddListener(delegate (LevelPhase phase) {
            if (phase == LevelPhase.NightInProgress)
            {
                Show();
            }

            if (phase == LevelPhase.PostDay)
            {
                Hide();
            }
        });
    }

    protected override void Update()
    {
        base.Update();
        CurrentDayText.text = "Day " + levelManager.CurrentNight + " / " + levelManager.NightsPerRun;
        CurrentDayText.color = Color.white;
        if (levelManager.DifficultyUpActive)
        {
            CurrentDayText.color = DifficultyUpColor;
        }
        if (levelManager.IsFinalDay)
        {
            CurrentDayText.text = "Final Day!";
            CurrentDayText.color = FinalDayColor;
        }

        // time_value is the fraction of the day elapsed. With 30 s left of 120, it is 1 - 0.25 =
        // 0.75, and with 8 sprites the index is floor(6) = 6. The clamp keeps the 1.0 reached at
        // day end on the last index, 7.
        float time_value = 1.0f - Mathf.Clamp01(levelManager.TimeUntilDayEnds / levelManager.TimePerDay);
        int index = 0;
        // During the countdown the first sprite is always used. BarSprites must not be empty,
        // because index 0 is read even then.
        if (levelManager.CurrentLevelPhase != LevelPhase.Countdown)
        {
            index = Mathf.Clamp(Mathf.FloorToInt(time_value * BarSprites.Count), 0, BarSprites.Count - 1);
        }
        TimeBar.sprite = BarSprites[index];
    }
}
