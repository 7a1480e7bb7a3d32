/// <summary>
/// Epic speed bonus with a 0.5 step (shown as 50) that reuses the EnemySpeedUp text.
/// </summary>
public class MegaMomentumEnemyBonus : EnemySpeedUp
{
    protected override string CurseReference => nameof (EnemySpeedUp);
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    protected override float SpeedIncreaseRatio => 0.5f;
}
