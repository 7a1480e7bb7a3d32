/*
 * Rare SpawnRateIncrease variant with a 0.25 ratio that reuses the SpawnRateIncrease curse
 * reference.
 */
using UnityEngine;

public class SuperReinforcementsEnemyBonus : SpawnRateIncrease
{
    protected override string CurseReference => "SpawnRateIncrease";

    public override float SpawnRateIncreaseRatio => 0.25f;

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;
}
