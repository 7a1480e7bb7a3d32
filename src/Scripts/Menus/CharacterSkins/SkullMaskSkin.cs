/// <summary>
/// Reference "SkullMaskSkin"; its localised name and description use keys starting
/// "Skin-SkullMask".
/// </summary>
public class SkullMaskSkin : CharacterSkin
{
}
