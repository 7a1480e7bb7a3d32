// Stand-in for UnityEngine.Collider2D (Unity 2D physics): the base of the circle and box colliders. It works out its
// world-space extent from the transform (position, lossyScale, rotation about z) for Physics2D's overlap tests.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal readonly int Id = ++count;
        internal Vector2 Centre, Half;
        internal float Radius;
        private static int count;

        protected Collider2D() { Physics2D.Add(this); }

        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }

        // Radius < 0 marks a box: Half is then its axis-aligned half extent.
        protected abstract void Extent(Vector2 scale, float cos, float sin);

        internal void Refresh()
        {
            Vector3 scale = transform.lossyScale, right = transform.right;
            Vector2 o = new Vector2(offset.x * scale.x, offset.y * scale.y);
            Centre = (Vector2)transform.position + new Vector2(o.x * right.x - o.y * right.y, o.x * right.y + o.y * right.x);
            Extent(new Vector2(Mathf.Abs(scale.x), Mathf.Abs(scale.y)), right.x, right.y);
        }
    }
}
