/// <summary>
/// Each Add adds SpeedIncreaseRatio (0.1, shown as 10) to CurrentEnemyBonusSpeedRatio. Random draws
/// stop once that ratio reaches 10, and subclasses override only the step size.
/// </summary>
public class EnemySpeedUp : EnemyDifficultyBonus
{
    private const float ABSOLUTE_MAXIMUM_ENEMY_SPEED_UP = 10f;
    public override bool CanUseAsRandomDifficultyBonus => levelManager.CurrentEnemyBonusSpeedRatio < ABSOLUTE_MAXIMUM_ENEMY_SPEED_UP;
    protected virtual float SpeedIncreaseRatio => 0.1f;
    public override string Description => string.Format(base.Description, 100f * SpeedIncreaseRatio);
    public override string IconReference => "AttackSpeedUp";

    public override void Add ()
    {
        levelManager.CurrentEnemyBonusSpeedRatio += SpeedIncreaseRatio;
    }

    public override void Remove ()
    {
        return;
    }
}
