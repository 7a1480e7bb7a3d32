/// <summary>
/// Reference "DefaultCharacterSkin"; its localised name and description use keys starting
/// "Skin-DefaultCharacter".
/// </summary>
public class DefaultCharacterSkin : CharacterSkin
{
}
