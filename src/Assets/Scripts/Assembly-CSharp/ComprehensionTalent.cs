/// <summary>
/// On equip, adds 0.5 to the bonus rune damage ratio, and the localized description receives 50,
/// the same bonus as a percentage.
/// </summary>
public class ComprehensionTalent : Talent
{
	private const float ABILITY_POWER_BONUS = 0.5f;

	public override string ReferenceName => "Comprehension";

	public override string Description => "Your Runes deal an additional " + 50f.ToString() + "% Ability Power damage per explosion";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 50f);
	}

	public override void Equip()
	{
		runManager.CharacterSheet.BonusRuneDamageRatio += 0.5f;
	}
}
