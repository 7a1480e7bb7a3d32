/// <summary>
/// An enemy's name with two counters, Deaths and Hits, both starting at zero.
/// </summary>
public struct EnemyStatistics
{
    public string EnemyName;
    public int Deaths;
    public int Hits;
}
