/// <summary>
/// Reference "HoodedSkin"; its localised name and description use keys starting "Skin-Hooded".
/// </summary>
public class HoodedSkin : CharacterSkin
{
}
