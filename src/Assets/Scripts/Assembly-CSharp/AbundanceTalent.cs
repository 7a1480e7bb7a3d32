/// <summary>
/// On equip, adds five to the character sheet's bonus ability charges, and the localized
/// description is formatted with that same five.
/// </summary>
public class AbundanceTalent : Talent
{
	private const int ADDITIONAL_CHARGES = 5;

	public override string ReferenceName => "Abundance";

	public override string Description => "Whenever you craft a Potion it gains " + 5.ToString() + " additional Charges";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 5);
	}

	public override void Equip()
	{
		runManager.CharacterSheet.BonusAbilityCharges += 5;
	}
}
