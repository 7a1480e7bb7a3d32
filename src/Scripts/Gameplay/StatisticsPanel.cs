/*
 * Shows two statistics charts, talents and enemies, as rows under one ChartParent and switches
 * between them through the tab buttons or the next and previous tab inputs. The rows of each chart
 * are built from the StatisticsManager dictionaries the first time that chart is shown. After that
 * they are only switched active or inactive. While the panel is shown it borrows the TalentPanel,
 * moving it under this panel's parent, and Hide or HideFast return it to its saved parent and
 * sibling index.
 */
using DG.Tweening;
using InControl;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsPanel : Panel
{
    [Header("Chart Display")]
    public Transform ChartParent;
    /// <summary>
    /// Instantiated around the header, after every data row and after the total row in both charts.
    /// </summary>
    public StatEntry SeperatorPrefab;

    [Header("Talents Chart")]
    public StatEntry TalentHeaderPrefab;
    public TalentStatEntry TalentStatEntryPrefab;
    public TalentStatEntry TotalTalentStatEntryPrefab;

    [Header("Enemy Chart")]
    public StatEntry EnemyHeaderPrefab;
    public EnemyStatEntry EnemyStatEntryPrefab;
    public EnemyStatEntry TotalEnemyStatEntryPrefab;
    

    [Header("Chart Buttons")]
    public CanvasGroup TalentsChartButton;
    public CanvasGroup EnemiesChartButton;

    private StatisticsManager statisticsManager;
    /// <summary>
    /// Holds every row instantiated for the talents chart in display order, including separators
    /// and the header; an empty list means the chart has not been generated yet.
    /// </summary>
    private List<StatEntry> talentStatEntries = new List<StatEntry>();
    private List<StatEntry> enemyStatEntries = new List<StatEntry>();
    /// <summary>
    /// Saved in Show so Hide or HideFast can put the TalentPanel back at its exact former place in
    /// the hierarchy.
    /// </summary>
    private Transform talentPanelDefaultParent;
    private int talentPanelChildIndex;
    /// <summary>
    /// Non-null only between Show and Hide, so it also marks that the TalentPanel still has to be
    /// returned.
    /// </summary>
    private TalentPanel talentPanel;

    /// <summary>
    /// Alpha for the tab button of the chart that is not currently displayed; the active tab gets
    /// 1.
    /// </summary>
    private const float FADED_BUTTON_ALPHA = 0.75f;

    protected override void Awake()
    {
        base.Awake();

        statisticsManager = Manager.Get<StatisticsManager>();
    }

    protected override void Update()
    {
        base.Update();

        // Tab switching and opening the talent tree are ignored while the base panel does not
        // accept input.
        if (!CanAcceptInput)
        {
            return;
        }

        // With only two tabs, "next" always means the enemy chart and "previous" always means the
        // talents chart; pressing either again just re-applies the same chart.
        if (InputManager.TalentedActionSet.SelectNextStatisticsTab.WasPressed)
        {
            OnEnemyChartShown();
        }

        if (InputManager.TalentedActionSet.SelectPreviousStatisticsTab.WasPressed)
        {
            OnTalentsChartShown();
        }

        if (InputManager.TalentedActionSet.ViewTalentTree.WasPressed)
        {
            OnShowTalentTreePressed();
        }
    }

    public override void Show()
    {
        base.Show();

        // Moves the TalentPanel next to this panel as the last sibling, so it draws above its new
        // siblings when opened from here.
        talentPanel = uiManager.GetPanel<TalentPanel>();
        talentPanelDefaultParent = talentPanel.transform.parent;
        talentPanelChildIndex = talentPanel.transform.GetSiblingIndex();
        talentPanel.transform.SetParent(transform.parent);
        talentPanel.transform.SetAsLastSibling();

        // Every Show opens on the talents chart.
        OnTalentsChartShown();
    }

    public override void Hide()
    {
        base.Hide();

        // Guards against Hide without a preceding Show, and clearing the reference stops a second
        // Hide from restoring again.
        if (talentPanel != null)
        {
            talentPanel.transform.SetParent(talentPanelDefaultParent);
            talentPanel.transform.SetSiblingIndex(talentPanelChildIndex);
            talentPanel = null;
        }
    }

    public override void HideFast(bool force = false)
    {
        base.HideFast(force);

        if (talentPanel != null)
        {
            talentPanel.transform.SetParent(talentPanelDefaultParent);
            talentPanel.transform.SetSiblingIndex(talentPanelChildIndex);
            talentPanel = null;
        }
    }

    public void OnEnemyChartShown()
    {
        EnemiesChartButton.alpha = 1;
        TalentsChartButton.alpha = FADED_BUTTON_ALPHA;

        // Builds the rows only once; later calls reuse the existing rows.
        if (enemyStatEntries.Count == 0)
        {
            GenerateEnemyStatEntries();
        }

        // Both charts live under ChartParent, so the other chart's rows are deactivated rather
        // than destroyed.
        for (int i = 0; i < talentStatEntries.Count; i++)
        {
            talentStatEntries[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < enemyStatEntries.Count; i++)
        {
            enemyStatEntries[i].gameObject.SetActive(true);
        }
    }

    public void OnTalentsChartShown()
    {
        EnemiesChartButton.alpha = FADED_BUTTON_ALPHA;
        TalentsChartButton.alpha = 1;

        if (talentStatEntries.Count == 0)
        {
            GenerateTalentStatEntries();
        }

        for (int i = 0; i < talentStatEntries.Count; i++)
        {
            talentStatEntries[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < enemyStatEntries.Count; i++)
        {
            enemyStatEntries[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates rows in this order: separator, header, separator, then one data row and one
    /// separator per enemy, then the total row and a final separator. With two enemies this gives 3
    /// + 4 + 2 = 9 rows.
    /// </summary>
    private void GenerateEnemyStatEntries()
    {
        StatEntry seperator = Instantiate(SeperatorPrefab, ChartParent);
        enemyStatEntries.Add(seperator);

        StatEntry header = Instantiate(EnemyHeaderPrefab, ChartParent);
        enemyStatEntries.Add(header);

        seperator = Instantiate(SeperatorPrefab, ChartParent);
        enemyStatEntries.Add(seperator);

        // A fresh EnemyStatistics serves as the accumulator for the total row. For example,
        // enemies with 3 and 5 deaths give a total of 8.
        EnemyStatistics totalStatistics = new EnemyStatistics();
        totalStatistics.EnemyName = localizationManager.GetLocalizedValue("General-Total");

        // Rows follow the dictionary's enumeration order; they are not sorted.
        List<EnemyStatistics> enemySatistics = statisticsManager.EnemyStatisticsByName.Values.ToList();

        for (int i = 0; i < enemySatistics.Count; i++)
        {
            EnemyStatistics statistics = enemySatistics[i];

            EnemyStatEntry statEntry = Instantiate(EnemyStatEntryPrefab, ChartParent);
            statEntry.Refresh(statistics);
            enemyStatEntries.Add(statEntry);

            totalStatistics.Deaths += statistics.Deaths;
            totalStatistics.Hits += statistics.Hits;

            seperator = Instantiate(SeperatorPrefab, ChartParent);
            enemyStatEntries.Add(seperator);
        }

        EnemyStatEntry totalStatEntry = Instantiate(TotalEnemyStatEntryPrefab, ChartParent);
        totalStatEntry.Refresh(totalStatistics);
        enemyStatEntries.Add(totalStatEntry);

        seperator = Instantiate(SeperatorPrefab, ChartParent);
        enemyStatEntries.Add(seperator);
    }

    /// <summary>
    /// Generates the statistics rows for talents.
    /// </summary>
    private void GenerateTalentStatEntries()
    {
        // Uses the same row layout as the enemy chart: header framed by separators, a separator
        // after each talent, then the total row and a final separator.
        StatEntry seperator = Instantiate(SeperatorPrefab, ChartParent);
        talentStatEntries.Add(seperator);

        StatEntry header = Instantiate(TalentHeaderPrefab, ChartParent);
        talentStatEntries.Add(header);

        seperator = Instantiate(SeperatorPrefab, ChartParent);
        talentStatEntries.Add(seperator);

        TalentStatistics totalStatistics = new TalentStatistics();
        totalStatistics.TalentName = localizationManager.GetLocalizedValue("General-Total");

        List<TalentStatistics> talentSatistics = statisticsManager.TalentStatisticsByName.Values.ToList();

        for (int i = 0; i < talentSatistics.Count; i++)
        {
            TalentStatistics statistics = talentSatistics[i];

            TalentStatEntry statEntry = Instantiate(TalentStatEntryPrefab, ChartParent);
            statEntry.Refresh(statistics);
            talentStatEntries.Add(statEntry);

            // Both Count and ProcCount are summed across all talents into the total row.
            totalStatistics.Count += statistics.Count;
            totalStatistics.ProcCount += statistics.ProcCount;

            seperator = Instantiate(SeperatorPrefab, ChartParent);
            talentStatEntries.Add(seperator);
        }

        TalentStatEntry totalStatEntry = Instantiate(TotalTalentStatEntryPrefab, ChartParent);
        totalStatEntry.Refresh(totalStatistics);
        talentStatEntries.Add(totalStatEntry);

        seperator = Instantiate(SeperatorPrefab, ChartParent);
        talentStatEntries.Add(seperator);
    }

    /// <summary>
    /// Needs talentPanel to have been set by Show; it is non-null only while this panel is shown.
    /// </summary>
    public void OnShowTalentTreePressed()
    {
        talentPanel.Show();
    }
}
