/*
 * Rare EnemyEliteChanceIncrease variant that raises the elite chance increase to 0.12 and reuses
 * the EnemyEliteChanceIncrease curse reference.
 */
using UnityEngine;

public class SuperSpecialisationEnemyBonus : EnemyEliteChanceIncrease
{
	protected override string CurseReference => "EnemyEliteChanceIncrease";

	protected override float EliteChanceIncrease => 0.12f;

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public SuperSpecialisationEnemyBonus() { }
}
