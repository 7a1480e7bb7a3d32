/// <summary>
/// Zero-cost, icon-less talent of Portal rarity whose Equip changes nothing; it supplies only its
/// name and flavour description.
/// </summary>
public class ExitPortalTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Portal";
		}
	}

	public override string Description
	{
		get
		{
			return "You just came through a portal... what a ride!";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Portal;
		}
	}

	public override bool HasIcon
	{
		get
		{
			return false;
		}
	}

	public override int Cost
	{
		get
		{
			return 0;
		}
	}

	public override void Equip()
	{
	}
}
