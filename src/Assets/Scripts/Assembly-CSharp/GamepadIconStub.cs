/*
 * Shows the gamepad icon sprite that ResourcesManager returns for the chosen InputControlType on
 * this object's Image. It refreshes on Awake, on every enable and whenever the control type is
 * changed through SetInputControlType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using InControl;

public class GamepadIconStub : Stub
{
    public InputControlType InputControlType;

    public Selectable ConnectedSelectable;
    public bool ForceDisabled;

    private Image image;
    private ResourcesManager resourcesManager;

    public void SetInputControlType(InputControlType input_control_type)
    {
        this.InputControlType = input_control_type;
        this.Refresh();
    }

    /// <summary>
    /// Fetches the resources manager if it is not set yet; this still needs the image assigned in
    /// Awake.
    /// </summary>
    public void Refresh()
    {
        if (this.resourcesManager == null)
        {
            this.resourcesManager = Manager.Get<ResourcesManager>();
        }

        this.image.sprite = this.resourcesManager.GetGamepadIcon(this.InputControlType);
    }

    protected override void Awake()
    {
        base.Awake();
        this.image = this.GetComponent<Image>();
        this.resourcesManager = Manager.Get<ResourcesManager>();
        this.Refresh();
    }

    /// <summary>
    /// Refreshes on re-enable so the icon matches the current control type after the object has
    /// been hidden.
    /// </summary>
    private void OnEnable()
    {
        this.Refresh();
    }
}
