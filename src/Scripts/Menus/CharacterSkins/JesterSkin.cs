/// <summary>
/// Reference "JesterSkin"; its localised name and description use keys starting "Skin-Jester".
/// </summary>
public class JesterSkin : CharacterSkin
{
}
