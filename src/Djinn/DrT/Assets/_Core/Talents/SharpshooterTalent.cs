/*
 * Raises critical strike chance by CRIT_CHANCE_TO_ADD for a limited number of basic attack hits
 * each night. Entering NightInProgress adds the buff and PostDay removes it, while each hit during
 * the night counts down from GUARENTEED_CRIT_COUNT and ends the buff at zero. buffActive guards
 * adding and removing, so the chance goes up and back down by the same amount once.
 */
using UnityEngine;

public class SharpshooterTalent : OnBasicAttackHitTalent
{
	public const int GUARENTEED_CRIT_COUNT = 3;
	/// <summary>
	/// The count is 0 outside a buff, so hits are then ignored.
	/// </summary>
	private int guarenteedCritsRemaining;

	public override string ReferenceName => "Sharpshooter";

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string Description => "Your first " + GUARENTEED_CRIT_COUNT.ToString() + " hits per day are guarenteed to Critically Strike.";

	private const string BUFF_PREFAB_REFERENCE = "BuffParticles";
	public GameObject BuffPrefab => resourcesManager.GetAbilityPrefab(BUFF_PREFAB_REFERENCE);
	private GameObject buffInstance;
	private bool buffActive;

	private const float CRIT_CHANCE_TO_ADD = 1;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), GUARENTEED_CRIT_COUNT);
	}

	public override void Equip()
	{
		base.Equip();
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase phase)
	{
		if(phase == LevelPhase.NightInProgress)
			AddBuff();

		if(phase == LevelPhase.PostDay) 
			RemoveBuff();
	}

	public override void Unequip()
	{
		base.Unequip();
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}

	public override void OnBasicAttackHit(Attack attack)
	{
		if(guarenteedCritsRemaining == 0)
			return;
		// Hits outside NightInProgress do not use up the count.
		if(levelManager.CurrentLevelPhase == LevelPhase.NightInProgress)
			guarenteedCritsRemaining--;
		if(guarenteedCritsRemaining <= 0)
			RemoveBuff();
	}

	private void AddBuff()
	{
		if(buffActive)
			return;

		// Added rather than set, so the existing chance is kept: 0.2 becomes 1.2, then returns to
		// 0.2 on removal.
		runManager.CharacterSheet.CriticalStrikeChance += CRIT_CHANCE_TO_ADD;
		guarenteedCritsRemaining = GUARENTEED_CRIT_COUNT;
		Transform playerTransform = runManager.PlayerInstance.transform;
		buffInstance = Object.Instantiate(BuffPrefab, playerTransform);
		buffInstance.transform.position = playerTransform.position;
		buffActive = true;
	}

	private void RemoveBuff()
	{
		if(!buffActive)
			return;

		runManager.CharacterSheet.CriticalStrikeChance -= CRIT_CHANCE_TO_ADD;
		Object.Destroy(buffInstance);
		buffActive = false;
	}
}
