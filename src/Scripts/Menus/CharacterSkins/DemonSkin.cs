/// <summary>
/// Reference "DemonSkin"; its localised name and description use keys starting "Skin-Demon".
/// </summary>
public class DemonSkin : CharacterSkin
{
}
