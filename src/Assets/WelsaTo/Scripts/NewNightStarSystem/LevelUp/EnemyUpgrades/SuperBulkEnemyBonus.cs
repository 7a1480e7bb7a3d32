/*
 * Rare BulkEnemyBonus variant that overrides enemy knockback reduction to 0.25.
 */
using UnityEngine;

public class SuperBulkEnemyBonus : BulkEnemyBonus
{
    protected override float EnemyKnockbackReduction => 0.25f;

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;
}
