using UnityEngine;

// Rich-text styling of the descriptions that tooltips show.
public static class StringUtility
{
    private const string CALCULATION_COLOUR = "#A0A0A0";

    // A calculation behind a number ("2x Ability Power"): greyed out, in brackets unless addZerosAtTheEnd is false.
    public static string FormatTextToCalculation(string text, bool addZerosAtTheEnd = true, bool italic = false)
    {
        string calculation = addZerosAtTheEnd ? "(" + text + ")" : text;
        if (italic)
            calculation = "<i>" + calculation + "</i>";
        return "<color=" + CALCULATION_COLOUR + ">" + calculation + "</color>";
    }

    // A quote or reference (flavour text): italics.
    public static string FormatTextToReferenceStyle(string text) => "<i>" + text + "</i>";

    public static string FormatTextToColour(string text, Color colour) => "<color=" + ColourManager.GetColourHex(colour) + ">" + text + "</color>";
}
