// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, the EventSystem that keeps the selected object and
// sends OnDeselect / OnSelect when it changes, the event data and the handler interfaces the project implements.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
            current = this;
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
            if (current == this) current = enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            BaseEventData event_data = new BaseEventData(this);
            if (currentSelectedGameObject != null)
            {
                // Handlers on disabled components still run here, while Unity's ExecuteEvents
                // skips behaviours that are not active and enabled; this stub also lacks Unity's
                // guard that refuses a new selection made during a select or deselect call.
                foreach (IDeselectHandler handler in currentSelectedGameObject.GetComponents<IDeselectHandler>()) handler.OnDeselect(event_data);
            }
            currentSelectedGameObject = selected;
            if (selected != null)
            {
                foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>()) handler.OnSelect(event_data);
            }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
}
