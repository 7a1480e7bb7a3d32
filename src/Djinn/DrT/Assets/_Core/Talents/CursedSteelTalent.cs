/*
 * Doubles the player's knockback for a limited number of basic attacks each night. Level phase
 * events drive the buff: entering NightInProgress adds it, entering PostDay removes it, and each
 * basic attack during the night counts down from EXTRA_KNOCKBACK_ATTACKS and removes it early at
 * zero. The buffActive flag guards both adding and removing, so knockback changes only once in
 * each direction.
 */
using UnityEngine;

public class CursedSteelTalent : OnBasicAttackTriggeredTalent
{
	public const int EXTRA_KNOCKBACK_ATTACKS = 5;
	/// <summary>
	/// Attacks left in the current buff; it stays 0 outside a buff, so attacks are then ignored.
	/// </summary>
	private int doubleKnockbackRemaining;
	/// <summary>
	/// The knockback amount AddBuff added, which RemoveBuff subtracts again.
	/// </summary>
	private float knockbackAdded;

	public override string ReferenceName => "Cursed Steel";

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string Description => "Your first " + EXTRA_KNOCKBACK_ATTACKS.ToString() + " attacks per day have double knockback.";

	private const string BUFF_PREFAB_REFERENCE = "BuffParticles";
	public GameObject BuffPrefab => resourcesManager.GetAbilityPrefab(BUFF_PREFAB_REFERENCE);
	private GameObject buffInstance;
	private bool buffActive;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), EXTRA_KNOCKBACK_ATTACKS);
	}

	public override void Equip()
	{
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
		base.Equip();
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
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
		base.Unequip();
	}

	public override void OnBasicAttackTriggered()
	{
		if(doubleKnockbackRemaining == 0)
			return;
		// Only attacks during NightInProgress use up the count.
		if(levelManager.CurrentLevelPhase == LevelPhase.NightInProgress)
			doubleKnockbackRemaining--;
		if(doubleKnockbackRemaining <= 0)
			RemoveBuff();
	}

	private void AddBuff()
	{
		if(buffActive)
			return;

		// Adding the current value doubles it: 3 becomes 6, and RemoveBuff later subtracts the
		// stored 3.
		knockbackAdded = runManager.CharacterSheet.KnockbackPower;
		runManager.CharacterSheet.KnockbackPower += knockbackAdded;
		doubleKnockbackRemaining = EXTRA_KNOCKBACK_ATTACKS;
		Transform playerTransform = runManager.PlayerInstance.transform;
		buffInstance = Object.Instantiate(BuffPrefab, playerTransform);
		buffInstance.transform.position = playerTransform.position;
		buffActive = true;
	}

	private void RemoveBuff()
	{
		if(!buffActive)
			return;

		runManager.CharacterSheet.KnockbackPower -= knockbackAdded;
		Object.Destroy(buffInstance);
		buffActive = false;
	}
}
