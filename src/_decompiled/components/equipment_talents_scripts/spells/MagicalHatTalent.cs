/*
 * On Equip, picks an unpurchased talent of RarityToFind whose distance from this talent is above
 * 885 and at most 2655. It buys that talent through the talent manager, refunds its cost from
 * TalentPointsSpent and focuses it 0.35 seconds later. Virtual members let subclasses change the
 * rarity, the maximum distance, whether the nearest candidate is chosen and whether currently
 * purchasable talents are excluded.
 */
using System.Linq;
using UnityEngine;

public class MagicalHatTalent : Talent
{
	public const float MINIMUM_DISTANCE_FROM_TALENT = 885f;

	public override string ReferenceName => "Magical Hat";

	public override string Description => "Learn a random nearby Rare talent";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public virtual float MaximumDistanceFromTalent => 2655f;

	protected virtual bool learnClosest => false;

	protected virtual bool requireCantBePurchased => true;

	protected virtual TalentRarity RarityToFind => TalentRarity.Rare;

	public override void Equip()
	{
		Talent randomTalent = GetRandomTalent();
		if (randomTalent != null)
		{
			talentManager.PurchaseTalent(randomTalent);
			// Buying the talent and then lowering TalentPointsSpent by its cost leaves the
			// player's spent points unchanged.
			runManager.TalentPointsSpent -= randomTalent.Cost;
			qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener(delegate
			{
				randomTalent.TryFocus(-1f, true, true, false);
			});
		}
	}

	public Talent GetRandomTalent()
	{
		var validRareTalents = talentManager.GetAllTalentsOfRarity(RarityToFind)
			.Where(t => IsValidRareTalent(t)).ToList();
		if (learnClosest)
		{
			// With learnClosest set, the nearest valid talent is returned, or null when none
			// qualify.
			return validRareTalents.OrderBy((Talent t) => Vector2.Distance(Position, t.Position)).FirstOrDefault();
		}
		if (validRareTalents.Count > 0)
		{
			// Random.Range with ints excludes the upper bound, so the index runs from 0 to Count −
			// 1.
			return validRareTalents[Random.Range(0, validRareTalents.Count)];
		}
		return null;
	}

	private bool IsValidRareTalent(Talent talent)
	{
		if (talent is MagicalHatTalent)
		{
			return false;
		}
		if (talent.Purchased)
		{
			return false;
		}
		if (requireCantBePurchased && talent.CanBePurchased)
		{
			return false;
		}
		if (talent.IsAbilityTalent)
		{
			return false;
		}
		// Example: a talent 900 units away qualifies, but one 885 or 3000 units away does not.
		if (Vector3.Distance(talent.Position, Position) <= MINIMUM_DISTANCE_FROM_TALENT)
		{
			return false;
		}
		if (Vector3.Distance(talent.Position, Position) > MaximumDistanceFromTalent)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Nothing learned on Equip is reversed here.
	/// </summary>
	public override void Unequip()
	{
	}
}
