/// <summary>
/// Reference "KnightSkin"; its localised name and description use keys starting "Skin-Knight".
/// </summary>
public class KnightSkin : CharacterSkin
{
}
