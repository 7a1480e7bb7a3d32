/*
 * Shows an end-of-day summary once a post-day game sequence ends in Standard game mode. On
 * showing, it fills in the remaining talent points, the nights survived and two difficulty bonus
 * panels from the run and level managers. It stays open until Return or the Confirm action is
 * pressed, which hides it.
 */
using TMPro;
using UnityEngine;


public class DayEndPanel : Panel
{
    private GameSequenceManager gameSequenceManager;
    private RunManager runManager;
    private LevelManager levelManager;

    public TMP_Text TalentsGainedText;
    public TMP_Text NightSurvivedText;

    public DifficultyBonusPanel DifficultyBonusPanel0;
    public DifficultyBonusPanel DifficultyBonusPanel1;

    protected override void Awake()
    {
        base.Awake();
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();

        gameSequenceManager = Manager.Get<GameSequenceManager>();
        gameSequenceManager.OnSequenceEnded.AddListener(OnGameSequenceComplete);
    }

    private void OnGameSequenceComplete(GameSequence game_sequence)
    {
        // Other sequences are ignored, as are other game modes below, so only a finished
        // PostDaySequence in Standard mode opens the summary.
        if (!(game_sequence is PostDaySequence))
        {
            return;
        }

        if (runManager.GameMode != GameMode.Standard)
        {
            return;
        }

        Show();
    }

    protected override void Update()
    {
        base.Update();
        // Input is read only while shown, so Return pressed elsewhere does not reach
        // OnContinuePressed.
        if (Shown)
        {
            if (Input.GetKeyDown(KeyCode.Return)
            || InputManager.TalentedActionSet.Confirm.WasPressed)
            {
                OnContinuePressed();
            }
        }
    }

    public override void Show()
    {
        base.Show();
        string talents_text = localizationManager.GetLocalizedValue("General-XTalentPoints");
        // The localized strings are format patterns whose first placeholder receives the number.
        TalentsGainedText.text = string.Format(talents_text, runManager.TalentPointsRemaining);
        string night_text = localizationManager.GetLocalizedValue("General-NightXSurvived");
        NightSurvivedText.text = string.Format(night_text, levelManager.NightsSurvived);

        // Passing 0 as the multiple leaves the multiple label blank, since DifficultyBonusPanel
        // writes "x" text only for values above one. A null bonus shows the dimmed empty state.
        DifficultyBonusPanel0.ShowDifficultyBonus(levelManager.PreviousEnemyDifficultyBonus0, 0);
        DifficultyBonusPanel1.ShowDifficultyBonus(levelManager.PreviousEnemyDifficultyBonus1, 0);
    }

    public void OnContinuePressed()
    {
        Hide();
    }
}
