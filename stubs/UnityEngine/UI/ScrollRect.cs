// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): holds its content and viewport; the project moves the content.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
    }
}
