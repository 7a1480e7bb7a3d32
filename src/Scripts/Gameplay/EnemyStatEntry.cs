using TMPro;
using UnityEngine;

/// <summary>
/// One row of the enemy chart.
/// </summary>
public class EnemyStatEntry : StatEntry
{
    public TMP_Text EnemyName;
    public TMP_Text KillCount;
    public TMP_Text HitCount;

    /// <summary>
    /// Refreshes the row data according to the input data.
    /// </summary>
    public void Refresh(EnemyStatistics statistics)
    {
        EnemyName.text = statistics.EnemyName;
        // The kill column shows this enemy type's Deaths count.
        KillCount.text = statistics.Deaths.ToString();
        HitCount.text = statistics.Hits.ToString();
    }
}
