/// <summary>
/// Reference "PuppySkin"; its localised name and description use keys starting "Skin-Puppy".
/// </summary>
public class PuppySkin : CharacterSkin
{
}
