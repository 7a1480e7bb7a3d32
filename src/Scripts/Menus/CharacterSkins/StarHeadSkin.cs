/// <summary>
/// Reference "StarHeadSkin"; its localised name and description use keys starting "Skin-StarHead".
/// </summary>
public class StarHeadSkin : CharacterSkin
{
}
