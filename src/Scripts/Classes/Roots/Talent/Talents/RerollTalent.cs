/*
 * On equip, asks the talent manager to reroll unlearnt Common talents near this talent into Rare
 * ones, within 362.5, which is half the 725 hover radius.
 */
using UnityEngine;

public class RerollTalent : Talent
{
	private const float DISTANCE_ALLOWED = 362.5f;

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string ReferenceName => "D6";

	public override string Description => "Reroll all nearby unlearnt Common Talents into Rare Talents";

	public override float HoverRadius => 725f;

	public override void Equip()
	{
		talentManager.RerollAllCommonTalentsIntoRareTalents(Position, 362.5f);
	}

	public override void Unequip()
	{
	}
}
