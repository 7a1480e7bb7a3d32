/*
 * On equip, picks a random unpurchased alchemy talent from among the Common talents lying more
 * than 885 and at most 2655 units from this talent. It then purchases that talent and takes its
 * cost back off the points spent. After two timed delays it focuses that talent and starts its
 * potion crafting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChefsHatTalent : Talent
{
	public const float MINIMUM_DISTANCE_FROM_TALENT = 885f;

	public const float MAXIMUM_DISTANCE_FROM_TALENT = 2655f;

	public override string ReferenceName => "Chef's Hat";

	public override string Description => "Learn a random Alchemy Talent somewhere on the tree";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override void Equip()
	{
		AlchemyTalent randomAlchemyTalent = GetRandomAlchemyTalent();
		if (randomAlchemyTalent != null)
		{
			// Set before the purchase, and crafting is then started explicitly by
			// ActivatePotionCrafting in the delayed callback below.
			randomAlchemyTalent.ManuallyActivatePotionCrafting = true;
			talentManager.PurchaseTalent(randomAlchemyTalent);
			// Lowering points spent by the talent's cost means the player does not pay for the
			// learned talent.
			runManager.TalentPointsSpent -= randomAlchemyTalent.Cost;
			// The delays are nested: focus happens at 0.35 s, and crafting follows 1.25 s later,
			// 1.6 s after equip.
			qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener(delegate
			{
				randomAlchemyTalent.TryFocus(-1f, forced: true, move_instantly: true);
				qn.AddTimedEvent(1.25f).OnTimedEventEnded.AddListener(delegate
				{
					randomAlchemyTalent.ActivatePotionCrafting();
				});
			});
		}
	}

	public AlchemyTalent GetRandomAlchemyTalent()
	{
		List<Talent> list = talentManager.GetAllTalentsOfRarity(TalentRarity.Common).Where((Talent t) => IsValidAlchemyTalent(t)).ToList();
		if (list.Count > 0)
		{
			return (AlchemyTalent)list[UnityEngine.Random.Range(0, list.Count)];
		}
		return null;
	}

	private bool IsValidAlchemyTalent(Talent talent)
	{
		if (talent.Purchased)
		{
			return false;
		}
		if (!(talent is AlchemyTalent))
		{
			return false;
		}
		// The lower bound is exclusive and the upper inclusive, so a talent exactly 885 away is
		// rejected and one exactly 2655 away is kept.
		if (Vector3.Distance(talent.Position, Position) <= 885f)
		{
			return false;
		}
		if (Vector3.Distance(talent.Position, Position) > 2655f)
		{
			return false;
		}
		return true;
	}
}
