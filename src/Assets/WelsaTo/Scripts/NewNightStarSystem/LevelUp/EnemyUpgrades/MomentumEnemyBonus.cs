/*
 * Rare EnemySpeedUp variant with a 0.25 speed increase ratio and the EnemySpeedUp curse reference.
 */
using UnityEngine;

public class MomentumEnemyBonus : EnemySpeedUp
{
    protected override string CurseReference => "EnemySpeedUp";

    protected override float SpeedIncreaseRatio => 0.25f;

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public MomentumEnemyBonus() { }
}
