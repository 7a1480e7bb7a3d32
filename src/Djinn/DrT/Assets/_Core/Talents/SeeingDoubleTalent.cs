/*
 * Grants twin strikes for a limited number of basic attacks each night. Entering NightInProgress
 * adds the buff and PostDay removes it, while each basic attack during the night counts down from
 * DOUBLE_STRIKE_SHOTS and ends the buff at zero. buffActive guards adding and removing, so the
 * flag and particles change only once in each direction.
 */
using UnityEngine;

public class SeeingDoubleTalent : OnBasicAttackTriggeredTalent
{
	public const int DOUBLE_STRIKE_SHOTS = 5;
	private int doubleStrikeShotsRemaining;

	public override string ReferenceName => "Seeing Double";

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string Description => "Your first " + DOUBLE_STRIKE_SHOTS.ToString() + " shots per day fire an additional arrow.";

	private const string BUFF_PREFAB_REFERENCE = "BuffParticles";
	public GameObject BuffPrefab => resourcesManager.GetAbilityPrefab(BUFF_PREFAB_REFERENCE);
	private GameObject buffInstance;
	private bool buffActive;

	/// <summary>
	/// Holds the value of HasTwinStrikes from before the buff; it is restored on removal so that a
	/// permanent source is not lost.
	/// </summary>
	private bool hadTwinStrikes;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), DOUBLE_STRIKE_SHOTS);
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
		// The count is 0 outside a buff, so attacks then change nothing.
		if(doubleStrikeShotsRemaining == 0)
			return;
		if(levelManager.CurrentLevelPhase == LevelPhase.NightInProgress)
			doubleStrikeShotsRemaining--;
		if(doubleStrikeShotsRemaining <= 0)
			RemoveBuff();
	}

	private void AddBuff()
	{
		if(buffActive)
			return;

		// Saved first, so if the flag was already true, removal leaves it true.
		hadTwinStrikes = runManager.CharacterSheet.HasTwinStrikes;
		runManager.CharacterSheet.HasTwinStrikes = true;
		doubleStrikeShotsRemaining = DOUBLE_STRIKE_SHOTS;
		Transform playerTransform = runManager.PlayerInstance.transform;
		buffInstance = Object.Instantiate(BuffPrefab, playerTransform);
		buffInstance.transform.position = playerTransform.position;
		buffActive = true;
	}

	private void RemoveBuff()
	{
		if(!buffActive)
			return;

		runManager.CharacterSheet.HasTwinStrikes = hadTwinStrikes;
		Object.Destroy(buffInstance);
		buffActive = false;
	}
}
