/// <summary>
/// Six robot piece slots, Face = 0 through LegR = 5.
/// </summary>
public enum RobotPieceType
{
    Face, ArmL, ArmR, Chest, LegL, LegR
}
