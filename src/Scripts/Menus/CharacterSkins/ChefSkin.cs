/// <summary>
/// Reference "ChefSkin"; its localised name and description use keys starting "Skin-Chef".
/// </summary>
public class ChefSkin : CharacterSkin
{
}
