// Stand-in for AllIn1SpriteShader.AllIn1Shader (All In 1 Sprite Shader): puts its material on the renderers and UI graphics below it.
using UnityEngine;
using UnityEngine.UI;

namespace AllIn1SpriteShader
{
    public class AllIn1Shader : MonoBehaviour
    {
        public Material currMaterial;

        public void ApplyMaterialToHierarchy()
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.material = currMaterial;
            foreach (Graphic g in GetComponentsInChildren<Graphic>()) g.material = currMaterial;
        }
    }
}
