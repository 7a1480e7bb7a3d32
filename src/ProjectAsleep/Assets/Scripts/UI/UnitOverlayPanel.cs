/*
 * An overlay shown by default that listens to LevelManager.OnBossAdded from Awake, and creates a
 * HealthBarPanel under itself for each unit that is a boss enemy.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

public class UnitOverlayPanel : Panel
{
    public HealthBarPanel HealthBarPanelPrefab;

    private LevelManager levelManager;

    public override bool ShownByDefault => true;

    protected override void Awake()
    {
        base.Awake();

        levelManager = Manager.Get<LevelManager>();

        levelManager.OnBossAdded.AddListener(OnBossAdded);
    }

    private void OnBossAdded(Unit unit)
    {
        // Non-enemy and non-boss units are ignored here, so HealthBarPanel.SetUnit's non-enemy
        // error is not reached from this path.
        if (!(unit is EnemyUnit enemy))
        {
            return;
        }

        if (!enemy.IsBoss)
        {
            return;
        }

        // The bar is parented to this overlay, so it shares the overlay's canvas for the
        // projection done in HealthBarPanel.
        HealthBarPanel health_bar_panel = Instantiate(HealthBarPanelPrefab, transform);
        health_bar_panel.SetUnit(unit);
    }
}
