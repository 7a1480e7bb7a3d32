/// <summary>
/// Reference "TulipSkin"; its localised name and description use keys starting "Skin-Tulip".
/// </summary>
public class TulipSkin : CharacterSkin
{
}
