/// <summary>
/// An enum with one value, TrickShot = 0.
/// </summary>
public enum Trait
{
    TrickShot
}
