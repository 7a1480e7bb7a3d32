/*
 * Each coin proc adds one shot per basic attack and counts it. When the next manual basic attack
 * completes, all the added shots are removed at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class RapidHandsTalent : OnLootCollectedTalent
{
    private const int BULLETS_ON_RELOAD = 1;
    private int bulletsAdded;
	public override string ReferenceName => "Rapid Hands";
	public override string Description => $"Whenever you collect a Coin you have a {100f * procChance}% chance to fire an additional bullet on your next Basic Attack";
	public override TalentRarity Rarity => TalentRarity.Rare;
	protected override float procChance => 0.1f;

	protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), 100f * procChance);
	}

	protected override bool IsValidLootObject(LootObject loot_object)
	{
		if (!base.IsValidLootObject(loot_object))
			return false;
		return loot_object is GoldCoinLootObject;
	}

	public override void Equip()
	{
		// base.Equip is needed so coin pickups still reach ProcTalent.
		base.Equip();
		runManager.PlayerInstance.OnManualBasicAttackComplete.AddListener(OnBasicAttackComplete);
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		bulletsAdded++;
		runManager.CharacterSheet.AddShotsPerBasicAttack(1);
	}

	private void OnBasicAttackComplete()
	{
		// Two procs before an attack give two extra shots on that attack. Adding -2 then returns
		// the shot count to normal.
		runManager.CharacterSheet.AddShotsPerBasicAttack(-bulletsAdded);
		bulletsAdded = 0;
	}
}
