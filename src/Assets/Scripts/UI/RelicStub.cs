/*
 * Shows one relic slot. Refresh sets the icon, colours, name, star and toggle button each time a
 * relic is assigned. Update re-reads the enabled state every frame to dim the slot and label it On
 * or Off. A click toggles the relic through SaveManager when it is unlocked, and hover events pass
 * the relic up to RelicSelectStub. SetSelected and SetDeselected control the outline and the
 * gamepad toggle prompt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class RelicStub : Stub, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Image Icon;
    public Image Background;
    public Image CompletionStar;
    public Image SelectOutline;

    public GamepadIconStub ToggleBinding;

    public TMP_Text RelicName;

    [Header("Enabled State")]
    public Image EnabledButton;
    public TMP_Text EnabledState;

    public UnityEvent<Relic> OnRelicHovered = new UnityEvent<Relic>();
    public UnityEvent<Relic> OnRelicDehovered = new UnityEvent<Relic>();

    private CanvasGroup canvasGroup;

    public Relic CurrentRelic;

    private Color completionStarColor;

    private LocalizationManager locManager;

    protected override void Awake()
    {
        base.Awake();

        // Takes the first CanvasGroup found on this object or its children.
        canvasGroup = GetComponentInChildren<CanvasGroup>();

        // Keeps the inspector colour so the disabled darkening in Update is always computed from
        // it and never compounds frame to frame.
        completionStarColor = CompletionStar.color;

        // Slots start deselected, with the toggle prompt hidden until SetSelected.
        ToggleBinding.ForceDisabled = true;

        locManager = Manager.Get<LocalizationManager>();
    }

    public void Refresh(Relic _relic)
    {
        CurrentRelic = _relic;

        Icon.sprite = CurrentRelic.GetIcon();

        // Background, icon and name share one colour chosen per relic.
        Color col = Relic.GetColorForRelic(CurrentRelic);

        Background.color = col;
        Icon.color = col;
        RelicName.color = col;

        // A locked relic shows the localized "Locked" name and hides its star and toggle button.
        if (!_relic.GetIsUnlocked())
        {
            canvasGroup.alpha = 0.25f;

            RelicName.text = locManager.GetLocalizedValue("General-Locked");

            CompletionStar.gameObject.SetActive(false);
            EnabledButton.gameObject.SetActive(false);
            return;
        }

        RelicName.text = _relic.Name;

        CompletionStar.gameObject.SetActive(_relic.GetIsGoldStarred());

        EnabledButton.gameObject.SetActive(true);
    }

    private void Update()
    {
        // The outline is visible only in gamepad mode; its colour comes from SetSelected or
        // SetDeselected.
        SelectOutline.enabled = InputManager.GamepadInputEnabled;

        if (CurrentRelic == null)
        {
            return;
        }

        bool enabled = CurrentRelic.GetIsEnabled();

        canvasGroup.alpha = enabled ? 1f : 0.35f;

        EnabledState.text = enabled ? locManager.GetLocalizedValue("General-On") : locManager.GetLocalizedValue("General-Off");

        EnabledButton.color = enabled ? Color.white : Color.gray;
        EnabledState.color = enabled ? Color.white : Color.gray;

        // Disabled stars sit halfway to black: a white star becomes (0.5, 0.5, 0.5) with alpha (1
        // + 1) / 2 = 1.
        CompletionStar.color = enabled ? completionStarColor : (completionStarColor + Color.black) / 2f;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Locked relics cannot be toggled by clicking.
        if (!CurrentRelic.GetIsUnlocked())
        {
            return;
        }

        SaveManager.ToggleRelicEnabled(CurrentRelic);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnRelicHovered.Invoke(CurrentRelic);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnRelicDehovered.Invoke(CurrentRelic);
    }

    public void SetSelected()
    {
        SelectOutline.color = Color.white;
        ToggleBinding.ForceDisabled = false;
    }

    public void SetDeselected()
    {
        SelectOutline.color = new Color(1f, 1f, 1f, 0f);
        ToggleBinding.ForceDisabled = true;
    }
}
