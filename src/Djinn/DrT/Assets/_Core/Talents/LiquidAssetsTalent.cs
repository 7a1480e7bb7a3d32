/*
 * Sets the character sheet's cooldown ratio for the first ability slot to 0.35 when equipped.
 */
using UnityEngine;

public class LiquidAssetsTalent : Talent
{
	private const float COOLDOWN_REDUCTION_RATIO = 0.35f;
	public override string ReferenceName => "Liquid Assets";

	public override string Description => "The Ability in your first slot has its cooldown reduced by " + (COOLDOWN_REDUCTION_RATIO * 100).ToString() + "%";

	public override TalentRarity Rarity => TalentRarity.Epic;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), COOLDOWN_REDUCTION_RATIO * 100);
	}

	public override void Equip()
	{
		// Assigned rather than added, so equipping again leaves the ratio at 0.35.
		runManager.CharacterSheet.FirstSlotCooldownRatio = COOLDOWN_REDUCTION_RATIO;
	}
}
