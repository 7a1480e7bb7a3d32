/// <summary>
/// Ways a stat is shown: integer, float, percentages, multiplier or seconds.
/// </summary>
public enum StatDisplayStyle
{
    Integer, Float, Percentage_Unclamped, Percentage_Clamped, Multiplier, Seconds
}
