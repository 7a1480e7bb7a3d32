/// <summary>
/// Reference "PirateSkin"; its localised name and description use keys starting "Skin-Pirate".
/// </summary>
public class PirateSkin : CharacterSkin
{
}
