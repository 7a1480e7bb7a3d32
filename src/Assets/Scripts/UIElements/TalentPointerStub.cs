/*
 * Shows a marker clamped to the screen edge that points toward a special talent whose stub is off
 * screen, provided the talent is not purchased or destroyed. Initialise supplies the talent and
 * the two parent panels. Each frame, Update finds the talent's stub through TalentPanel, decides
 * visibility with ShouldShow, and plays a one-time punch-scale reveal. Afterwards it sits in the
 * in-front panel at full alpha when hovered or when the helper view is on, and otherwise in the
 * default panel at 0.25. Refresh places the marker on the stub, clamps it, and turns the arrow
 * toward the stub. Pointer events pass the talent out through three TalentEvents.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TalentPointerStub : ScreenClampedStub, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField]
    private Image Arrow;

    [SerializeField]
    private Image TalentIcon;

    [SerializeField]
    private Image TalentBacking;

    private TalentPanel talentPanel;

    private TalentManager talentManager;

    private Talent targetTalent;

    private TreeTalentStub targetTalentStub;

    private CanvasGroup canvasGroup;

    private Transform defaultPanel;

    private Transform inFrontPanel;

    private bool hovered;

    private bool revealed;

    [System.NonSerialized]
    public TalentEvent OnPointerStubHovered = new TalentEvent();

    [System.NonSerialized]
    public TalentEvent OnPointerStubDehovered = new TalentEvent();

    [System.NonSerialized]
    public TalentEvent OnPointerStubClicked = new TalentEvent();

    private DG.Tweening.Tween RevealTween;

    private const float FULLY_SHOWN_ALPHA = 1f;

    private const float SHOWN_ALPHA = 0.25f;

    protected override void Awake()
    {
        base.Awake();
        // The added CanvasGroup lets the whole marker fade through one alpha value.
        canvasGroup = base.gameObject.AddComponent<CanvasGroup>();
        talentManager = Manager.Get<TalentManager>();
    }

    private void Update()
    {
        // The lookup repeats every frame until a stub is found.
        if (targetTalent != null && targetTalentStub == null)
        {
            targetTalentStub = talentPanel.GetTalentStub(targetTalent);
        }
        bool showPointer = ShouldShow();
        if (!showPointer)
        {
            // A talent already seen on screen counts as revealed, so the punch animation does not
            // play later.
            if (targetTalentStub != null && targetTalentStub.IsOnScreen)
            {
                revealed = true;
            }
            canvasGroup.alpha = 0f;
            return;
        }
        float targetAlpha = 0f;
        Transform parent = null;
        if (!revealed)
        {
            // The null check stops the reveal from restarting while its tween is still running.
            if (showPointer && RevealTween == null)
            {
                Reveal();
            }
            parent = inFrontPanel;
            targetAlpha = 1f;
        }
        else if (GetIsFullyShown())
        {
            parent = inFrontPanel;
            targetAlpha = 1f;
        }
        else
        {
            parent = defaultPanel;
            targetAlpha = 0.25f;
        }
        base.transform.SetParent(parent);
        // Moves 10% of the remaining gap each frame, so from 0 toward 1 it goes 0.1, 0.19, 0.271
        // and so on.
        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, targetAlpha, 0.1f);
        Refresh();
    }

    private void Reveal()
    {
        // Punch of 2 on every axis, lasting 1 s, with vibrato 1 and elasticity 1.
        RevealTween = DG.Tweening.ShortcutExtensions.DOPunchScale(base.transform, Vector3.one * 2f, 1f, 1, 1f);
        // Scales the tween against the game's time scale, so at 0.5 it runs at 2 and still takes
        // about one real second.
        RevealTween.timeScale = 1f / Time.timeScale;
        RevealTween.onComplete += delegate
        {
            revealed = true;
            RevealTween = null;
        };
    }

    private bool GetIsFullyShown()
    {
        return talentManager.TalentHelperViewEnabled || hovered;
    }

    private bool ShouldShow()
    {
        // The stub is checked first because the later checks read its members.
        if (targetTalentStub == null)
        {
            return false;
        }
        if (targetTalentStub.IsOnScreen)
        {
            return false;
        }
        if (targetTalentStub.TargetTalent.Purchased)
        {
            return false;
        }
        if (!targetTalentStub.TargetTalent.GetIsSpecialTalent())
        {
            return false;
        }
        if (targetTalent.Destroyed)
        {
            return false;
        }
        return true;
    }

    public void Initialise(Talent talent, TalentPanel talent_panel, Transform default_panel, Transform in_front_panel)
    {
        targetTalent = talent;
        talentPanel = talent_panel;
        defaultPanel = default_panel;
        inFrontPanel = in_front_panel;
    }

    private void Refresh()
    {
        TalentIcon.sprite = targetTalentStub.TalentIcon.sprite;
        TalentIcon.color = targetTalentStub.TargetTalent.TintColor;
        TalentBacking.color = targetTalentStub.TargetTalent.TintColor;
        Arrow.color = targetTalentStub.TargetTalent.TintColor;
        // Starts on the stub itself; after clamping, the offset to the stub gives the direction
        // the arrow points.
        base.RectTransform.position = targetTalentStub.RectTransform.position;
        ClampToScreenEdge();
        // The arrow sits 25 units from the marker's centre along that direction.
        float arrowDistance = 25f;
        Vector3 normalized = (targetTalentStub.RectTransform.position - base.RectTransform.position).normalized;
        Arrow.rectTransform.localPosition = arrowDistance * normalized;
        // 57.29578 converts radians to degrees; a stub straight above gives direction (0,1) and an
        // angle of 90.
        float arrowAngle = Mathf.Atan2(normalized.y, normalized.x) * 57.29578f;
        Arrow.rectTransform.rotation = Quaternion.Euler(Vector3.forward * arrowAngle);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hovered = true;
        // Hover state is always tracked, but the events fire only once the stub has been found.
        if (!(targetTalentStub == null))
        {
            OnPointerStubHovered.Invoke(targetTalentStub.TargetTalent);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hovered = false;
        if (!(targetTalentStub == null))
        {
            OnPointerStubDehovered.Invoke(targetTalentStub.TargetTalent);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!(targetTalentStub == null))
        {
            OnPointerStubClicked.Invoke(targetTalentStub.TargetTalent);
        }
    }
}
