/*
 * Places the pause panel among its UI siblings so it draws just above a day-end or waves-end panel
 * when one is showing, and otherwise at its starting position; it also opens the run info panel
 * from the pause menu. PausePanel events drive the work: being shown sets the position, and
 * starting to hide closes run info. Update checks the run info input only while the pause panel is
 * visible.
 */
using UnityEngine;
using TMPro;

public class InGamePausePanelBehaviour : MonoBehaviour
{
    [SerializeField]
    private RunInfoPanel runInfoPanel;
    [SerializeField]
    private DayEndPanel dayEndPanel;
    [SerializeField]
    private WavesEndPanel wavesEndPanel;

    private int defaultChildIndex;
    private int dayEndChildIndex;
    private int wavesEndChildIndex;

    private PausePanel pausePanel;

    protected void Awake()
    {
        pausePanel = GetComponent<PausePanel>();

        if (pausePanel != null)
        {
            pausePanel.OnShown.AddListener(OnPanelShown);
            pausePanel.OnHiddenStarted.AddListener(OnPanelHidden);
        }


        defaultChildIndex = transform.GetSiblingIndex();

        if (dayEndPanel != null)
        {
            // One past the end panel's index puts the pause panel directly after it among
            // siblings, so it renders on top. All indices are read in Awake, before any
            // reordering.
            dayEndChildIndex = dayEndPanel.transform.GetSiblingIndex() + 1;
        }
        
        if (wavesEndPanel != null)
        {
            wavesEndChildIndex = wavesEndPanel.transform.GetSiblingIndex() + 1;
        }
    }

    void Update()
    {
        if (pausePanel.Hidden)
        {
            return;
        }

        if (InputManager.TalentedActionSet.ShowRunInfo.WasPressed)
        {
            OnRunInfoButtonPressed();
        }
    }

    public void OnPanelShown()
    {
        transform.SetSiblingIndex(GetSiblingIndex());
    }

    private int GetSiblingIndex()
    {
        // If both end panels are shown, the day-end position wins.
        if (dayEndPanel.Shown)
        {
            return dayEndChildIndex;
        }
        
        if (wavesEndPanel.Shown)
        {
            return wavesEndChildIndex;
        }
        
        return defaultChildIndex;
    }

    public void OnPanelHidden()
    {
        if (runInfoPanel.Shown)
        {
            // When the pause panel starts hiding, run info is closed with the fast hide so it does
            // not stay open on its own.
            runInfoPanel.HideFast(false);
        }
    }

    public void OnRunInfoButtonPressed()
    {
        runInfoPanel.Show();
    }
}
