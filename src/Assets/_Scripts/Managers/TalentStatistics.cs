/// <summary>
/// A talent's name with two counters, Count and ProcCount, both starting at zero.
/// </summary>
public struct TalentStatistics
{
    public string TalentName;
    public int Count;
    public int ProcCount;
}
