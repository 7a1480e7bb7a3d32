/// <summary>
/// Reference "ProppellerSkin"; its localised name and description use keys starting
/// "Skin-Proppeller".
/// </summary>
public class ProppellerSkin : CharacterSkin
{
}
