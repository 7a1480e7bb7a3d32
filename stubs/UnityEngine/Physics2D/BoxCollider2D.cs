// Stand-in for UnityEngine.BoxCollider2D (Unity 2D physics): a box of the given size; a rotated box is widened to
// the axis-aligned box that holds it.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        protected override void Extent(Vector2 scale, float cos, float sin)
        {
            float x = size.x * scale.x / 2f, y = size.y * scale.y / 2f;
            cos = Mathf.Abs(cos);
            sin = Mathf.Abs(sin);
            Radius = -1f;
            Half = new Vector2(cos * x + sin * y, sin * x + cos * y);
        }
    }
}
