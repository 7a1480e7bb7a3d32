/// <summary>
/// Reference "SageSkin"; its localised name and description use keys starting "Skin-Sage".
/// </summary>
public class SageSkin : CharacterSkin
{
}
