/// <summary>
/// Each Add raises levelManager.CurrentEnemyBonusHealthRatio by EnemyHealthIncreaseRatio, which is
/// 0.25 here and shown as 25. Subclasses change only that ratio.
/// </summary>
public class EnemyHealthIncrease : EnemyDifficultyBonus
{
    public override string Description => string.Format (base.Description, 100f * EnemyHealthIncreaseRatio);
    public override string IconReference => "HealthUp";
    protected virtual float EnemyHealthIncreaseRatio => 0.25f;

    public override void Add ()
    {
        levelManager.CurrentEnemyBonusHealthRatio += EnemyHealthIncreaseRatio;
    }

    public override void Remove ()
    {
        return;
    }
}
