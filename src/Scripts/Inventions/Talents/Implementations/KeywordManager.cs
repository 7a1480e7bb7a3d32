/// <summary>
/// A static class that declares no members, so it holds no state and offers no methods.
/// </summary>
public static class KeywordManager
{
}
