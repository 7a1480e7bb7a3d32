/// <summary>
/// Epic spawn-rate bonus that halves BaseTimeBetweenEnemySpawns on each Add and reuses the
/// SpawnRateIncrease text.
/// </summary>
public class MegaReinforcementsEnemyBonus : SpawnRateIncrease
{
    protected override string CurseReference => "SpawnRateIncrease";
    public override float SpawnRateIncreaseRatio => 0.5f;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
}
