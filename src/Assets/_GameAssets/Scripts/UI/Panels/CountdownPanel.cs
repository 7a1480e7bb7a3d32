/*
 * Shows a countdown label from entry into the Countdown phase until NightInProgress begins. Each
 * frame the remaining time is floored to whole seconds and clamped at zero, so 2.7 s shows 2 and
 * -0.3 s shows 0.
 */
using TMPro;
using UnityEngine;

public class CountdownPanel : Panel
{
    public TMP_Text CountdownText;

    private LevelManager levelManager;

    protected override void Awake()
    {
        base.Awake();
        levelManager = Manager.Get<LevelManager>();
        levelManager.OnLevelPhaseEntered.AddListener(delegate (LevelPhase phase) {
            if (phase == LevelPhase.Countdown)
            {
                Show();
            }
            if (phase == LevelPhase.NightInProgress)
            {
                Hide();
            }
        });
    }

    protected override void Update()
    {
        base.Update();
        int count = Mathf.Max(0, Mathf.FloorToInt(levelManager.TimeUntilCountdownEnds));
        CountdownText.text = "Day Begins in " + count.ToString() + "..";
    }
}
