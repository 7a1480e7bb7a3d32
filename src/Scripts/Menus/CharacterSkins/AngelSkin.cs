/// <summary>
/// Reference "AngelSkin"; its localised name and description use keys starting "Skin-Angel".
/// </summary>
public class AngelSkin : CharacterSkin
{
}
