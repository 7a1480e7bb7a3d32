/// <summary>
/// Reference "GamerSkin"; its localised name and description use keys starting "Skin-Gamer".
/// </summary>
public class GamerSkin : CharacterSkin
{
}
