/// <summary>
/// Epic EnemyDamageUp variant with a DamageIncrease of 10, using the EnemyDamageUp text.
/// </summary>
public class SuperMightEnemyBonus : EnemyDamageUp
{
    protected override string CurseReference => "EnemyDamageUp";
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    protected override int DamageIncrease => 10;
}
