/*
 * Raises UnityEvents when the pointer enters or leaves this UI element, so other components can
 * react to hovering without handling pointer events themselves.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ResourceStub : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    public UnityEvent OnResourceStubHovered = new UnityEvent();

    public UnityEvent OnResourceStubDehovered = new UnityEvent();

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnResourceStubHovered.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnResourceStubDehovered.Invoke();
    }
}
