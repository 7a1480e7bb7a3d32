// Stand-in for UnityEngine.CircleCollider2D (Unity 2D physics): a circle of the given radius, scaled by the larger
// axis of the transform's lossyScale.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        protected override void Extent(Vector2 scale, float cos, float sin)
        {
            Radius = radius * Mathf.Max(scale.x, scale.y);
            Half = new Vector2(Radius, Radius);
        }
    }
}
