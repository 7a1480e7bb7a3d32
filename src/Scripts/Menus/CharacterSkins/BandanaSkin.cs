/// <summary>
/// Reference "BandanaSkin"; its localised name and description use keys starting "Skin-Bandana".
/// </summary>
public class BandanaSkin : CharacterSkin
{
}
