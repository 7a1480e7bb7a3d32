/// <summary>
/// An enum with one value, None = 0.
/// </summary>
public enum WorldElementType
{
    None
}
