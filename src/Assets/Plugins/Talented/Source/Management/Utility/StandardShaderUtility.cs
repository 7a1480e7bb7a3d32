using UnityEngine;

// Switches a Standard-shader material between its blend modes (the debug nodes and lines fade through it).
public static class StandardShaderUtility
{
    public enum BlendMode { Opaque, Cutout, Fade, Transparent }

    public static void ChangeRenderMode(Material material, BlendMode blend_mode)
    {
        material.SetFloat("_Mode", (float)blend_mode);
    }
}
