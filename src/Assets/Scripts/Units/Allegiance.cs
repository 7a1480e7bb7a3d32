/// <summary>
/// A unit's side: Ally or Enemy, the only two values.
/// </summary>
public enum Allegiance
{
    Ally, Enemy
}
