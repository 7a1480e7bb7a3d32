/*
 * Base class for talents that proc on loot pickup. Equip subscribes to the loot manager, and each
 * pickup procs if IsValidLootObject passes.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class OnLootCollectedTalent : Talent
{
	private LootManager lootManager;
	protected virtual float procChance => 1f;

	public override void Equip()
	{
		lootManager = Manager.Get<LootManager>();
		lootManager.OnLootCollected.AddListener(OnLootCollected);
	}

	protected virtual bool IsValidLootObject(LootObject loot_object)
	{
		// Random.value lies in [0,1], so the default procChance of 1 always passes.
		if (Random.value > procChance)
			return false;
		return true;
	}

	private void OnLootCollected(LootObject loot_instance)
	{
		if (IsValidLootObject(loot_instance))
			ProcTalent();
	}

	public override void Unequip()
	{
	}
}
