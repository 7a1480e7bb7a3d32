/// <summary>
/// Refunds the cost of the next three Rare talents bought after this one by lowering
/// TalentPointsSpent, counts them down in talentsRemaining and reports an enhancement while refunds
/// remain.
/// </summary>
public class IntuitionTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Sage's Intuition";
		}
	}

	public override string Description
	{
		get
		{
			return "Your next " + 3.ToString() + " Rare Talents refund their cost";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Rare;
		}
	}

	public override bool HasEnhancement
	{
		get
		{
			return this.talentsRemaining > 0;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 3);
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
		// This talent is itself Rare, so without this check its own purchase would use up a
		// refund.
		if (talent == this)
		{
			return;
		}
		if (talent.Rarity == TalentRarity.Rare && this.talentsRemaining > 0)
		{
			this.ProcTalent();
			this.talentsRemaining--;
			// Example: a Rare talent costing 2 with talentsRemaining at 3 leaves the counter at 2
			// and TalentPointsSpent 2 lower.
			this.runManager.TalentPointsSpent -= talent.Cost;
		}
	}

	protected const int RARE_COUNT = 3;

	/// <summary>
	/// It is never reset, so at 0 the listener stays subscribed but refunds nothing.
	/// </summary>
	private int talentsRemaining = 3;
}
