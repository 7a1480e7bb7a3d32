/*
 * When a killed enemy still carries Shrink, may drop a random loot object already collected this
 * run at the enemy's position. The proc chance is a fixed 5%.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToyBoxTalent : OnEnemyKilledTalent
{
	private LootManager lootManager;
	public override string ReferenceName => "Toy Box";
	public override string Description => $"Shrunk enemies have a {100f * ProcChance}% chance to drop a random piece of loot already collected this run";
	public override TalentRarity Rarity => TalentRarity.Rare;
	public override float ProcChance => 0.05f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * ProcChance);
	}

	public override void Equip()
	{
		base.Equip();
		// Cached here because ProcTalent needs it to spawn the loot.
		lootManager = Manager.Get<LootManager>();
	}

	protected override bool EnemyMeetsRequirements(Unit enemy)
	{
		// Kills of units that are not an EnemyUnit, and enemies without a Shrink effect, are
		// rejected before any proc.
		EnemyUnit enemyUnit = enemy as EnemyUnit;
		if (enemyUnit == null)
			return false;
		ShrinkStatusEffect shrinkStatusEffect = enemyUnit.GetStatusEffect<ShrinkStatusEffect>();
		return shrinkStatusEffect != null;
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		lootManager.AddRandomCollectedLootObjectToLocation(mostRecentEnemyKilled.transform.position);
	}
}
