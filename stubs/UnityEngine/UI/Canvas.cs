// Stand-in for UnityEngine.Canvas, UnityEngine.CanvasGroup and UnityEngine.UI.CanvasScaler (Unity UI): plain holders;
// nothing is drawn, so there is nothing to bring up to date. A CanvasGroup that is not interactable makes the
// Selectables under it not interactable (Selectable.IsInteractable).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera;

        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}
