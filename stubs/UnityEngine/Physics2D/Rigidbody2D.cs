// Stand-in for UnityEngine.Rigidbody2D (Unity 2D physics): at each fixed step the body moves by its velocity;
// position reads and writes the transform. No gravity, forces or penetration resolution.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public bool useFullKinematicContacts;
        public Vector2 velocity;

        public Rigidbody2D() { Physics2D.Add(this); }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        internal void Step(float dt)
        {
            if (velocity.x != 0f || velocity.y != 0f) position += velocity * dt;
        }
    }
}
