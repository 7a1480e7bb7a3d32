/// <summary>
/// Sign of a challenge rule; RuleDescriptor picks each line's prefix from it.
/// </summary>
public enum RuleType
{
    Neutral, Positive, Negative
}
