/*
 * Each ability use procs the talent, which raises the sheet's base experience bonus ratio by 0.04
 * and records the running total. When a night completes, the total is subtracted and reset.
 */
using UnityEngine;

public class UnburdenedTalent : Talent
{
	public const float EXPERIENCE_INCREASE_TO_ADD = 4/100f;
	/// <summary>
	/// Holds the sum added this night, so removal undoes only this talent's share.
	/// </summary>
	private float totalExperienceGained;

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string ReferenceName => "Field Research";

	public override string Description => "Each time you use an ability, you gain " + (EXPERIENCE_INCREASE_TO_ADD * 100).ToString() + "% Experience until the end of the Night";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), EXPERIENCE_INCREASE_TO_ADD * 100);
	}

	public override void Equip()
	{
		runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
		levelManager.OnNightComplete.AddListener(OnDayComplete);
	}

	public override void Unequip()
	{
		runManager.OnAbilityUsed.RemoveListener(OnAbilityUsed);
		levelManager.OnNightComplete.RemoveListener(OnDayComplete);
	}

	private void OnDayComplete()
	{
		runManager.CharacterSheet.BaseExperienceBonusRatio -= totalExperienceGained;
		totalExperienceGained = 0;
	}

	private void OnAbilityUsed(Ability ability)
	{
		ProcTalent();
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		// For example, three uses add 0.12, and night completion removes exactly that 0.12,
		// whatever other sources did to the ratio.
		runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_INCREASE_TO_ADD;
		totalExperienceGained += EXPERIENCE_INCREASE_TO_ADD;
	}
}
