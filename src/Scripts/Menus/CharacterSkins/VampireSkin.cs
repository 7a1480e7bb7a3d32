/// <summary>
/// Reference "VampireSkin"; its localised name and description use keys starting "Skin-Vampire".
/// </summary>
public class VampireSkin : CharacterSkin
{
}
