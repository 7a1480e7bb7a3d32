/*
 * Shows the gamepad instruction panel only while gamepad input is active, the level is not paused,
 * and neither the day-end panel nor the confirmation popup is shown. Update checks ShouldShow
 * every frame and shows or hides to match. ShouldShow reads levelManager, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TalentTreeGamepadInstructionPanel : Panel
{
    public DayEndPanel DayEndPanel;
    public ConfirmationPopupPanel ConfirmationPopupPanel;
    public bool ShouldShow
    {
        get
        {
            if (!InputManager.GamepadInputEnabled)
            {
                return false;
            }
            if (levelManager.Paused)
            {
                return false;
            }
            if (DayEndPanel.Shown)
            {
                return false;
            }
            if (ConfirmationPopupPanel.Shown)
            {
                return false;
            }
            return true;
        }
    }

    private LevelManager levelManager;

    protected override void Awake()
    {
        base.Awake();
        levelManager = Manager.Get<LevelManager>();
    }

    protected override void Update()
    {
        base.Update();
        if (Hidden && ShouldShow)
        {
            Show();
        }
        if (Shown && !ShouldShow)
        {
            Hide();
        }
    }
}
