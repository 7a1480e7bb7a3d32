/// <summary>
/// Reference "RobotSkin"; its localised name and description use keys starting "Skin-Robot".
/// </summary>
public class RobotSkin : CharacterSkin
{
}
