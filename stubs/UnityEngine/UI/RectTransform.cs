// Stand-in for UnityEngine.RectTransform and UnityEngine.RectTransformUtility (Unity engine, UI layout): the rect size
// and pivot are held; anchoredPosition is the local position (anchors at the parent's centre); an orthographic camera
// (or none, for an overlay canvas) maps world and screen points.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return worldPoint;
            float pixels_per_unit = Screen.height / (2f * cam.orthographicSize);
            Vector3 offset = worldPoint - cam.transform.position;
            return new Vector2(offset.x * pixels_per_unit + Screen.width / 2f, offset.y * pixels_per_unit + Screen.height / 2f);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint));
            return true;
        }
    }
}
