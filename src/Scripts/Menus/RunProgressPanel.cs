/*
 * Shows run progress in nights as three sliders and a night counter, with the class icon set once
 * in Start. Each frame, Update hides the panel and stops when the run is over, the mode is not
 * Standard, endless mode is on, or an endless nightmare is in progress; otherwise it refreshes the
 * values. The detail area is visible only while the game is paused or the pointer is over the
 * panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RunProgressPanel : Panel, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject RunProgressStubParent;
    public TMP_Text DayProgressText;
    public Image ClassImage;
    public override bool ShownByDefault
    {
        get
        {
            return false;
        }
    }

    public override bool IsInteractable
    {
        get
        {
            return true;
        }
    }

    public Slider RunProgressSliderEasy;
    public Slider RunProgressSliderHard;
    public Slider RunProgressSliderPlayer;


    private LevelManager levelManager;
    private RunManager runManager;
    private ResourcesManager resourcesManager;
    private EndlessNightmareManager endlessNightmareManager;
    /// <summary>
    /// Set and cleared by the pointer enter and exit handlers below.
    /// </summary>
    private bool isHovered;


    protected override void Awake()
    {
        base.Awake();
        levelManager = Manager.Get<LevelManager>();
        runManager = Manager.Get<RunManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
        endlessNightmareManager = Manager.Get<EndlessNightmareManager>();
    }

    public override void Show()
    {
        if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
        {
            //dont show during run report
            return;
        }
        base.Show();
    }

    private void Start()
    {
        ClassImage.sprite = resourcesManager.GetClassIcon(runManager.CharacterClass.ReferenceName);
    }

    protected override void Update()
    {
        // These checks run before base.Update, so the base panel's per-frame logic is skipped
        // whenever the panel is forced hidden.
        if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
        {
            Hide();
            return;
        }

        if (runManager.GameMode != GameMode.Standard)
        {
            Hide();
            return;
        }

        if (levelManager.EndlessModeEnabled)
        {
            Hide();
            return;
        }

        if (endlessNightmareManager.InProgress)
        {
            Hide();
            return;
        }

        base.Update();

        // Both halves use integer division; 10 nights per run gives 5 and 5, and 11 also gives 5
        // and 5, while the player slider uses the full 11.
        int nightsEasy = levelManager.NightsPerRun / 2;
        int nightsHard = levelManager.NightsPerRun / 2;

        // With 7 nights survived of 10: easy is 7/5 = 1.4, hard is (7-5)/5 = 0.4 and player is
        // 0.7. The slider clamps easy to its range, and before night 5 hard is negative and
        // likewise clamped.
        RunProgressSliderEasy.value = (float)levelManager.NightsSurvived / (float)nightsEasy;
        RunProgressSliderHard.value = (float)(levelManager.NightsSurvived - nightsHard) / (float)nightsHard;
        RunProgressSliderPlayer.value = (float)levelManager.NightsSurvived / (float)levelManager.NightsPerRun;

        // "D2" pads the current night to two digits; night 3 of 10 shows "03/10".
        DayProgressText.text = string.Format("{0}/{1}", levelManager.CurrentNight.ToString("D2"), levelManager.NightsPerRun);

        // Evaluated every frame, so the details disappear as soon as the game is unpaused and the
        // pointer leaves.
        RunProgressStubParent.SetActive(levelManager.Paused || isHovered);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovered = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovered = false;
    }
}
