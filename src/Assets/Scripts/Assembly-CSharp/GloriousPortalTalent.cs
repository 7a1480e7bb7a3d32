/// <summary>
/// Besides the portal transition, adds 0.5 to the rare talent probability modifier, which the
/// suffix shows as 50.
/// </summary>
public class GloriousPortalTalent : PortalTalent
{
	private const float RARE_TALENT_PROBABILITY_INCREASE = 0.5f;

	public override string ReferenceName => "Illustrious Portal";

	public override string BonusDescription => "Rare Talents appear " + 50f.ToString() + "% more often";

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 50f);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.RareTalentProbabilityModifier += 0.5f;
	}
}
