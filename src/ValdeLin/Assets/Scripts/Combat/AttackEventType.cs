/// <summary>
/// Kinds of attack event: Delay and StartOfNight.
/// </summary>
public enum AttackEventType
{
    Delay, StartOfNight
}
