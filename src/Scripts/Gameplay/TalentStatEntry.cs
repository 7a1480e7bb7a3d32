using TMPro;
using UnityEngine;

/// <summary>
/// One talent chart row, showing the name, Count and ProcCount as text.
/// </summary>
public class TalentStatEntry : StatEntry
{
    public TMP_Text TalentName;
    public TMP_Text TalentCount;
    public TMP_Text TalentProcCount;

    /// <summary>
    /// Refreshes the row data according to the input data.
    /// </summary>
    public void Refresh(TalentStatistics statistics)
    {
        TalentName.text = statistics.TalentName;
        TalentCount.text = statistics.Count.ToString();
        TalentProcCount.text = statistics.ProcCount.ToString();
    }
}
