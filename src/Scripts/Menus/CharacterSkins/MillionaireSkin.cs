/// <summary>
/// Reference "MillionaireSkin"; its localised name and description use keys starting
/// "Skin-Millionaire".
/// </summary>
public class MillionaireSkin : CharacterSkin
{
}
