/// <summary>
/// Reference "BottleHeadSkin"; its localised name and description use keys starting
/// "Skin-BottleHead".
/// </summary>
public class BottleHeadSkin : CharacterSkin
{
}
