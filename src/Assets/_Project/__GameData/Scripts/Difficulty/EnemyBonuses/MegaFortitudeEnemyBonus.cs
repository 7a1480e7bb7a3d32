/// <summary>
/// Epic health bonus adding 1.2 (shown as 120) under the EnemyHealthIncrease text.
/// </summary>
public class MegaFortitudeEnemyBonus : EnemyHealthIncrease
{
    protected override string CurseReference => "EnemyHealthIncrease";
    protected override float EnemyHealthIncreaseRatio => 1.2f;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
}
