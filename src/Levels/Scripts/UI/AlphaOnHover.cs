/*
 * Dims a CanvasGroup to AlphaOnDehovered at startup, raising it to AlphaOnHovered while the
 * pointer is over it and dropping it back on exit. Defaults are 0.5 resting and 1 hovered.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasGroup))]

public class AlphaOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float AlphaOnHovered = 1f;
    public float AlphaOnDehovered = 0.5f;

    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Applied in Awake so the element starts dimmed before any pointer event.
        canvasGroup.alpha = AlphaOnDehovered;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        canvasGroup.alpha = AlphaOnHovered;
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        canvasGroup.alpha = AlphaOnDehovered;
    }
}
