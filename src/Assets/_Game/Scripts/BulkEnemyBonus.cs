/// <summary>
/// Raises the level's enemy knockback reduction ratio by 0.1 on each Add, offered randomly only
/// while that ratio is below 1; the description shows the amount as a percentage (10), and Remove
/// does nothing.
/// </summary>
public class BulkEnemyBonus : EnemyDifficultyBonus
{
    protected virtual float EnemyKnockbackReduction => 0.1f;

    public override bool CanUseAsRandomDifficultyBonus => levelManager.CurrentEnemyKnockbackReductionRatio < 1;
    public override string Description => string.Format(base.Description, 100 * EnemyKnockbackReduction);
    public override string IconReference => "KnockbackUp";

    public override void Add()
    {
        levelManager.CurrentEnemyKnockbackReductionRatio += EnemyKnockbackReduction;
    }

    public override void Remove()
    {

    }
}
