/// <summary>
/// Procs on each crit kill reported by the level manager. ProcTalent runs the base proc and then
/// increments the run's combo count twice, so every crit kill adds two combo points. Equip adds the
/// listener and Unequip removes it.
/// </summary>
public class PerfectionistTalent : Talent
{
    public override string ReferenceName => "Perfectionist";

    public override string Description => "Critical Strike kills give 2 additional Combo Points";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override void Equip()
    {
        levelManager.OnEnemyCritKilled.AddListener(OnEnemyCritKilled);
    }

    public override void Unequip()
    {
        levelManager.OnEnemyCritKilled.RemoveListener(OnEnemyCritKilled);
    }

    private void OnEnemyCritKilled(Unit enemy)
    {
        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.IncrementComboCount();
        runManager.IncrementComboCount();
    }

}
