/*
 * Keeps the experience bonus ratio at 3% per unique collected loot prefab. It recomputes the bonus
 * on equip and on each loot pickup, and procs only when the bonus actually grew.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class VortechResearchTalent : Talent
{
	private const float BONUS_EXPERIENCE_PER_COLLECTED_LOOT = 0.03f;
	private LootManager lootManager;
	private float previousExperienceBonusAdded;
	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Vortech Research";

	public override string Description => $"Gain {(BONUS_EXPERIENCE_PER_COLLECTED_LOOT * 100f)}% increased experience for each Unique piece of Loot collected";

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> gameplayElements = new List<GameplayElement>();
		gameplayElements.Add(new LootGameplayElement());
		return gameplayElements;
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), BONUS_EXPERIENCE_PER_COLLECTED_LOOT * 100f);
	}

	public override void Equip()
	{
		lootManager = Manager.Get<LootManager>();
		lootManager.OnLootCollected.AddListener(OnLootCollected);
		// Applies the bonus for loot collected before this talent was equipped.
		RefreshExperienceBonus();
	}

	private void OnLootCollected(LootObject loot)
	{
		if (RefreshExperienceBonus())
			ProcTalent();
	}

	private bool RefreshExperienceBonus()
	{
		float previousExperienceBonus = previousExperienceBonusAdded;
		// The old contribution is removed before the new one is added, so repeated refreshes never
		// double-count. For example, 4 uniques give 0.12, and a fifth raises it to 0.15.
		runManager.CharacterSheet.BaseExperienceBonusRatio -= previousExperienceBonusAdded;
		previousExperienceBonusAdded = lootManager.UniqueCollectedLootPrefabs * BONUS_EXPERIENCE_PER_COLLECTED_LOOT;
		runManager.CharacterSheet.BaseExperienceBonusRatio += previousExperienceBonusAdded;

		// A duplicate pickup leaves the unique count unchanged, so the bonus stays equal and no
		// proc fires.
		return previousExperienceBonusAdded > previousExperienceBonus;
	}

	public override void Unequip()
	{
	}
}
