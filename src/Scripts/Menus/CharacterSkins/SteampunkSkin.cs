/// <summary>
/// Reference "SteampunkSkin"; its localised name and description use keys starting
/// "Skin-Steampunk".
/// </summary>
public class SteampunkSkin : CharacterSkin
{
}
