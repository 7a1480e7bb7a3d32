public static class KeywordManager
{
}
