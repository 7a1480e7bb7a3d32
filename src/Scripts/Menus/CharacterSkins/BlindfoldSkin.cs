/// <summary>
/// Reference "BlindfoldSkin"; its localised name and description use keys starting
/// "Skin-Blindfold".
/// </summary>
public class BlindfoldSkin : CharacterSkin
{
}
