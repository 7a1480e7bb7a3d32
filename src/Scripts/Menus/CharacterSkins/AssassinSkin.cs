/// <summary>
/// Reference "AssassinSkin"; its localised name and description use keys starting "Skin-Assassin".
/// </summary>
public class AssassinSkin : CharacterSkin
{
}
