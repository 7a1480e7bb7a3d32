/// <summary>
/// Reference "MushroomSkin"; its localised name and description use keys starting "Skin-Mushroom".
/// </summary>
public class MushroomSkin : CharacterSkin
{
}
