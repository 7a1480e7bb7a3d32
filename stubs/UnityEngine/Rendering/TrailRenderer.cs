// Stand-in for UnityEngine.TrailRenderer (Unity rendering): holds width, colours and time; nothing is drawn.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float time = 5f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }
}
