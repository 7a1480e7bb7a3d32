/*
 * Adds the character sheet's BaseExperienceBonusRatio, times 1, to the critical-hit damage
 * multiplier and keeps that bonus in step with the ratio. Equip applies it once and subscribes
 * RefreshCriticalStrikeMultiplier to the ratio-updated event. Each refresh subtracts the stored
 * bonus before adding the new one, so the field matches what was last applied.
 */
using UnityEngine;

public class MindstoneTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Mindstone";
		}
	}

	public override string Description
	{
		get
		{
			// Example: a bonus ratio of 0.25 shows as 25%.
			return "Your Critical Strikes deal an additional " + (100f * this.GetCurrentBonusCriticalStrikeMultiplier()).ToString() + "% " + StringUtility.FormatTextToCalculation(1f.ToString() + "x Bonus Experience", true, false) + " damage";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * this.GetCurrentBonusCriticalStrikeMultiplier(), 1f);
	}

	private float GetCurrentBonusCriticalStrikeMultiplier()
	{
		if (!(this.runManager == null))
		{
			return 1f * this.runManager.CharacterSheet.BaseExperienceBonusRatio;
		}
		// With no run manager the text falls back to 1, shown as 100%.
		return 1f;
	}

	public override void Equip()
	{
		this.RefreshCriticalStrikeMultiplier();
		this.runManager.CharacterSheet.OnBaseExperienceBonusRatioUpdated.AddListener(new UnityEngine.Events.UnityAction(this.RefreshCriticalStrikeMultiplier));
	}

	private void RefreshCriticalStrikeMultiplier()
	{
		// The old bonus is removed first; on the first call the field is 0, so nothing is taken
		// off.
		this.runManager.CharacterSheet.CriticalHitDamageMultiplier -= this.currentBonusCriticalStrikeMultiplier;
		float currentBonusCriticalStrikeMultiplier = this.GetCurrentBonusCriticalStrikeMultiplier();
		this.currentBonusCriticalStrikeMultiplier = currentBonusCriticalStrikeMultiplier;
		// Example: the ratio rising from 0.25 to 0.5 lowers the multiplier by 0.25 and then raises
		// it by 0.5, a net +0.25.
		this.runManager.CharacterSheet.CriticalHitDamageMultiplier += currentBonusCriticalStrikeMultiplier;
	}

	private const float EXPERIENCE_TO_CRITICAL_STRIKE_MUTLIPLIER = 1f;

	private float currentBonusCriticalStrikeMultiplier;
}
