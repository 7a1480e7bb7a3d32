/*
 * Holds two loot-collected talents: one heals five health, and the other takes one second off a
 * random ability still on cooldown. Both accept only gold coins. The 10% chance roll in the base
 * check happens before the coin test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class HealingHandsTalent : OnLootCollectedTalent
{
    private const int HEALTH_TO_RESTORE = 5;
	public override string ReferenceName => "Healing Hands";
	public override string Description => $"Whenever you collect a Coin you have a {100f * procChance}% chance to restore {HEALTH_TO_RESTORE} Health Points";
	public override TalentRarity Rarity => TalentRarity.Rare;
	protected override float procChance => 0.1f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * procChance, HEALTH_TO_RESTORE);
	}

	protected override bool IsValidLootObject(LootObject loot_object)
	{
		// The chance roll runs first, so a random value is drawn for every loot pickup, coin or
		// not.
		if (!base.IsValidLootObject(loot_object))
			return false;
		return loot_object is GoldCoinLootObject;
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		playerUnit.Heal(HEALTH_TO_RESTORE, false);
	}
}

public class QuickHandsTalent : OnLootCollectedTalent
{
	private const float ABILITY_COOLDOWN_REDUCTION = 1f;
	public override string ReferenceName => "Mystic Hands";
	public override string Description => $"Whenever you collect a Coin you have a {100f * procChance}% chance to reduce a random ability cooldown by {ABILITY_COOLDOWN_REDUCTION} second";
	public override TalentRarity Rarity => TalentRarity.Rare;
	protected override float procChance => 0.1f;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * procChance, ABILITY_COOLDOWN_REDUCTION);
	}

	protected override bool IsValidLootObject(LootObject loot_object)
	{
		if (!base.IsValidLootObject(loot_object))
			return false;
		return loot_object is GoldCoinLootObject;
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		// Only abilities whose AbilityIsOnCooldown is true are candidates. If there are none, the
		// proc still registers but no cooldown is reduced.
		List<Ability> abilitiesOnCooldown = runManager.CharacterSheet.AbilityList.Where((a) => a.AbilityIsOnCooldown).ToList();

		if (abilitiesOnCooldown.Count > 0)
			abilitiesOnCooldown[Random.Range(0, abilitiesOnCooldown.Count)].ReduceCooldown(ABILITY_COOLDOWN_REDUCTION);
	}
}
