// Stand-in for UnityEngine.Collision2D and UnityEngine.ContactPoint2D (Unity 2D physics): what OnCollisionEnter2D
// receives, seen from one side: the other collider, its object and body, and the contact point.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }
}
