/// <summary>
/// Reference "JustEdSkin"; its localised name and description use keys starting "Skin-JustEd".
/// </summary>
public class JustEdSkin : CharacterSkin
{
}
