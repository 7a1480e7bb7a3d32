/// <summary>
/// Reference "GangsterSkin"; its localised name and description use keys starting "Skin-Gangster".
/// </summary>
public class GangsterSkin : CharacterSkin
{
}
