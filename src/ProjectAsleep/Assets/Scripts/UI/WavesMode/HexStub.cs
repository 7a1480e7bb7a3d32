/*
 * A slot for one Hex in waves mode. Refresh with null shows the empty look: greyed, half
 * transparent, icon hidden, and the WaveRequirement number shown. With a hex, the slot is fully
 * opaque with the tinted icon and the number hidden. Hover and selection events pass the stub
 * itself, so listeners can read both CurrentHex and WaveRequirement. A CanvasGroup on the same
 * object is fetched in Awake and needed by Refresh.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class HexStub : Stub, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public Image Background;
    public Image HexImage;
    public Image Outline;

    public TMP_Text WaveRequirementNumber;

    /// <summary>
    /// Inspector-set wave number shown only while the slot has no hex.
    /// </summary>
    public int WaveRequirement;

    public UnityEvent<HexStub> OnHexStubHovered = new UnityEvent<HexStub>();
    public UnityEvent<HexStub> OnHexStubDehovered = new UnityEvent<HexStub>();

    public Hex CurrentHex;

    private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        base.Awake();

        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Refresh(Hex hex)
    {
        CurrentHex = hex;
        // The number text is written in both cases, but it stays visible only in the empty branch.
        WaveRequirementNumber.text = WaveRequirement.ToString();

        if (hex == null)
        {
            HexImage.sprite = null;
            HexImage.gameObject.SetActive(false);

            WaveRequirementNumber.gameObject.SetActive(true);

            Background.color = Color.gray;
            HexImage.color = Color.gray;

            // Half alpha marks the slot as empty; the hex branch restores it to 1 because the stub
            // is reused.
            canvasGroup.alpha = 0.5f;

            return;
        }

        canvasGroup.alpha = 1f;
        HexImage.gameObject.SetActive(true);

        WaveRequirementNumber.gameObject.SetActive(false);

        HexImage.sprite = hex.HexIcon;

        Color tint_color = Hex.GetColorForHex(hex);

        Background.color = tint_color;
        HexImage.color = tint_color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnHexStubHovered.Invoke(this);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnHexStubDehovered.Invoke(this);
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnHexStubHovered.Invoke(this);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        OnHexStubDehovered.Invoke(this);
    }
}
