// Stand-in for UnityEngine.SpriteRenderer (Unity rendering): holds sprite, colour and flips; its bounds are the
// sprite's size (100 pixels a unit) scaled by the transform.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(sprite.rect.width * scale.x), Mathf.Abs(sprite.rect.height * scale.y), 0f) / 100f);
            }
        }
    }
}
