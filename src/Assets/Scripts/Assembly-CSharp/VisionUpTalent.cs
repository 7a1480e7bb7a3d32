/*
 * Adds 0.25, shown as 25%, to the experience bonus ratio and, only while the talent-view bonus
 * ratio is below 1, adds 0.5 to that ratio. The description, SuffixActive and Equip all use the
 * same below-1 test. So the light text shows only while the increase would still apply, or when
 * there is no run manager.
 */
using UnityEngine;

public class VisionUpTalent : Talent
{
	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	public override string ReferenceName
	{
		get
		{
			return "Illuminate";
		}
	}

	public override string Description
	{
		get
		{
			string text = "Increases experience gained by " + 25f.ToString() + "%";
			if (this.runManager == null || this.runManager.CharacterSheet.TalentViewDistanceBonusRatio < 1f)
			{
				text = text + ". Increase the light provided by Talents on the Talent Tree by " + 50f.ToString() + "%";
			}
			return text;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 25f);
	}

	protected override bool SuffixActive()
	{
		return this.runManager == null || this.runManager.CharacterSheet.TalentViewDistanceBonusRatio < 1f;
	}

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 50f);
	}

	public override void Equip()
	{
		if (this.runManager.CharacterSheet.TalentViewDistanceBonusRatio < 1f)
		{
			// Example: a ratio of 0.5 becomes 1.0 and later equips skip this step; 0.9 becomes
			// 1.4, since the result is not clamped.
			this.runManager.CharacterSheet.TalentViewDistanceBonusRatio += 0.5f;
		}
		this.runManager.CharacterSheet.BaseExperienceBonusRatio += 0.25f;
	}

	public const float EXPERIENCE_GAIN_INCREASE = 0.25f;

	private const float VISION_RANGE_INCREASE = 0.5f;
}
