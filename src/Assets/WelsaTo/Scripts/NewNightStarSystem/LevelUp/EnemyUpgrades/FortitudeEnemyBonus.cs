/*
 * Rare variant of EnemyHealthIncrease that sets the increase ratio to 0.6 and points its curse
 * reference at EnemyHealthIncrease.
 */
using UnityEngine;

public class FortitudeEnemyBonus : EnemyHealthIncrease
{
    protected override string CurseReference => "EnemyHealthIncrease";

    protected override float EnemyHealthIncreaseRatio => 0.6f;

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public FortitudeEnemyBonus() { }
}
