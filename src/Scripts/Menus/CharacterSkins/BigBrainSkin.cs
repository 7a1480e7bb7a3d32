/// <summary>
/// Reference "BigBrainSkin"; its localised name and description use keys starting "Skin-BigBrain".
/// </summary>
public class BigBrainSkin : CharacterSkin
{
}
