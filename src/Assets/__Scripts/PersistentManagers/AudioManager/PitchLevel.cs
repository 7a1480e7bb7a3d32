/// <summary>
/// Five pitch steps, VeryLow to VeryHigh, that a sound ticket can carry.
/// </summary>
public enum PitchLevel
{
    VeryLow, Low, Medium, High, VeryHigh
}
