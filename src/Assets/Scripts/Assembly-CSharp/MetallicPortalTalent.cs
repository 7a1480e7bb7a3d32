/*
 * Grants a single timed invincibility at the start of the next night. After the portal transition
 * it listens for phase changes. On entering NightInProgress it makes the player invincible for 30
 * seconds and attaches an enlarged shield effect to the player. Either the timer or night
 * completion removes the buff and both listeners.
 */
using UnityEngine;

public class MetallicPortalTalent : PortalTalent
{
	private const string BUFF_PREFAB_REFERENCE = "GlyphOfProtectionShield";

	private GameObject buffInstance;

	private const float IMMUNITY_DURATION = 30f;

	private bool buffApplied;

	public GameObject BuffPrefab => resourcesManager.GetAbilityPrefab("GlyphOfProtectionShield");

	public override string ReferenceName => "Metallic Portal";

	public override string BonusDescription => "You take no damage for the first " + 30f.ToString() + " seconds of the next Night";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 30f);
	}

	public override void Equip()
	{
		base.Equip();
		levelManager.OnNightComplete.AddListener(OnNightComplete);
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		// buffApplied keeps any later NightInProgress entry from applying the buff again.
		if (level_phase == LevelPhase.NightInProgress && !buffApplied)
		{
			qn.AddTimedEvent(30f).OnTimedEventEnded.AddListener(OnBuffTimedOut);
			runManager.CharacterSheet.IsInvincible = true;
			Transform transform = runManager.PlayerInstance.transform;
			buffInstance = UnityEngine.Object.Instantiate(BuffPrefab, transform);
			buffInstance.transform.position = transform.position;
			buffInstance.transform.localScale *= 1.5f;
			buffApplied = true;
			ProcTalent();
		}
	}

	private void OnBuffTimedOut(TimedEvent timed_event)
	{
		RemoveBuff();
	}

	private void OnNightComplete()
	{
		RemoveBuff();
	}

	private void RemoveBuff()
	{
		runManager.CharacterSheet.IsInvincible = false;
		// The check covers RemoveBuff running when no shield was ever created, or running a second
		// time after Destroy.
		if (buffInstance != null)
		{
			UnityEngine.Object.Destroy(buffInstance);
		}
		levelManager.OnNightComplete.RemoveListener(OnNightComplete);
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}
}
