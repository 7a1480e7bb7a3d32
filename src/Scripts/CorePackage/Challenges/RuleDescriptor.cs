/*
 * Builds a challenge's rules text from its rule lines, putting a sign for each line's RuleType in
 * front of its description.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One rule line of a challenge's description
/// </summary>
public class RuleDescriptor
{
    public RuleType RuleType;
    public string Description;

    public static string CreateRulesDescriptorBlock(List<RuleDescriptor> rule_descriptors)
    {
        // Joined with "\n" and no trailing newline, so an empty list gives an empty string and a
        // null list throws.
        return string.Join("\n", rule_descriptors.Select(r => GetPrefix(r.RuleType) + r.Description));
    }

    private static string GetPrefix(RuleType rule_type)
    {
        switch (rule_type)
        {
            case RuleType.Positive:
                return "+ ";
            case RuleType.Negative:
                return "- ";
            default:
                // Neutral and any value not listed get a bullet.
                return "• ";
        }
    }
}
