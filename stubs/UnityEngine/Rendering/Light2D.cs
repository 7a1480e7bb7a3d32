// Stand-in for UnityEngine.Experimental.Rendering.Universal.Light2D (URP 2D lights, pre-12 location): holds type,
// intensity, colour and point radii; nothing is lit.
namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public enum LightType { Parametric, Freeform, Sprite, Point, Global }

        public LightType lightType = LightType.Point;
        public float intensity = 1f;
        public Color color = Color.white;
        public float pointLightInnerRadius;
        public float pointLightOuterRadius = 1f;
    }
}
