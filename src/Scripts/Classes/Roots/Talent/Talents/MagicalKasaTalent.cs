/*
 * Configures the base hat talent to learn the nearest Epic talent, with a very large search
 * distance and no requirement that the target be unpurchasable.
 */
using UnityEngine;

public class MagicalKasaTalent : MagicalHatTalent
{
	public override string ReferenceName => "Magical Kasa";

	public override string Description => "Learn the closest Epic talent on the tree";

	public override TalentRarity Rarity => TalentRarity.Epic;

	protected override TalentRarity RarityToFind => TalentRarity.Epic;

	public override float MaximumDistanceFromTalent => 1770000f;

	protected override bool learnClosest => true;

	protected override bool requireCantBePurchased => false;
}
