/*
 * Base for UI buttons that reports clicks to the UI manager: OnPointerClick raises
 * uiManager.OnButtonClicked or OnButtonClickFailed depending on the overridable Available
 * property, passing itself so listeners can read its Reference. Submit and select events can be
 * forwarded as clicks through two flags, and pointer enter and exit raise hover events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonStub : Stub, IPointerClickHandler, ISubmitHandler, ISelectHandler, IPointerEnterHandler, IPointerExitHandler
{
    public const string DEFAULT_BUTTON_REFERENCE = "Button";
    public const string TALENT_BUTTON_REFERENCE = "Talent";

    public bool DisableSoundIfButtonIsUninteractable;

    protected Button connectedButton;

    public bool EmulateSubmitAsClick;
    public bool EmulateSelectAsClick;

    public bool EmulateEpicTalentSound;
    public bool EmulateAbilityTalentSound;

    public UnityEvent OnButtonStubHovered = new UnityEvent();
    public UnityEvent OnButtonStubDehovered = new UnityEvent();

    /// <summary>
    /// Either talent flag switches the reference to "Talent"; otherwise it is "Button".
    /// </summary>
    public virtual string Reference
    {
        get
        {
            if (this.EmulateAbilityTalentSound || this.EmulateEpicTalentSound)
            {
                return TALENT_BUTTON_REFERENCE;
            }
            return DEFAULT_BUTTON_REFERENCE;
        }
    }

    protected virtual bool Available
    {
        get
        {
            return true;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        this.connectedButton = this.GetComponent<Button>();
    }

    /// <summary>
    /// When DisableSoundIfButtonIsUninteractable is set and the attached Button is not
    /// interactable, no event is raised at all.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (this.DisableSoundIfButtonIsUninteractable && !this.connectedButton.interactable)
        {
            return;
        }

        if (this.Available)
        {
            this.uiManager.OnButtonClicked.Invoke(this);
        }
        else
        {
            this.uiManager.OnButtonClickFailed.Invoke(this);
        }
    }

    /// <summary>
    /// Submit and select are forwarded with a null event, which works because OnPointerClick does
    /// not read its argument.
    /// </summary>
    public void OnSubmit(BaseEventData eventData)
    {
        if (!this.EmulateSubmitAsClick)
        {
            return;
        }
        this.OnPointerClick(null);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (!this.EmulateSelectAsClick)
        {
            return;
        }
        this.OnPointerClick(null);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.OnButtonStubHovered.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.OnButtonStubDehovered.Invoke();
    }
}
