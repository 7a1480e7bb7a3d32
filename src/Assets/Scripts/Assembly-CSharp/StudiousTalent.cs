/*
 * Gives each purchased Common talent a 15% chance to refund its cost by lowering the run manager's
 * TalentPointsSpent; Equip and Unequip add and remove the purchase listener.
 */
using System;

public class StudiousTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Studious";
		}
	}

	public override string Description
	{
		get
		{
			return "Learning Common Talents has a " + 15.000001f.ToString() + "% chance of refunding the cost";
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
		return string.Format(base.GetLocalizedDescription(), 15.000001f);
	}

	public override void Equip()
	{
		this.talentManager.OnTalentPurchased.AddListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentPurchased));
	}

	public override void Unequip()
	{
		this.talentManager.OnTalentPurchased.RemoveListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentPurchased));
	}

	private void OnTalentPurchased(Talent talent)
	{
		// Random.value below 0.15 passes, about 15% of purchases; this talent is Epic, so its own
		// purchase never qualifies.
		if (talent.Rarity == TalentRarity.Common && UnityEngine.Random.value < 0.15f)
		{
			this.ProcTalent();
			// Example: a refunded Common talent costing 1 lowers TalentPointsSpent by 1.
			this.runManager.TalentPointsSpent -= talent.Cost;
		}
	}

	private const float REFUND_CHANCE = 0.15f;
}
