/// <summary>
/// Six shader effect toggles, from ColorChange to HitEffect.
/// </summary>
public enum ShaderKeyword
{
    ColorChange, GlowOn, GhostOn, HologramOn, ShineOn, HitEffect
}
