/// <summary>
/// Reference "BobbleHatSkin"; its localised name and description use keys starting
/// "Skin-BobbleHat".
/// </summary>
public class BobbleHatSkin : CharacterSkin
{
}
