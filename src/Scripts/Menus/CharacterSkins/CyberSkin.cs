/// <summary>
/// Reference "CyberSkin"; its localised name and description use keys starting "Skin-Cyber".
/// </summary>
public class CyberSkin : CharacterSkin
{
}
