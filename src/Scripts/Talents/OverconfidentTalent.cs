/// <summary>
/// Legendary talent that clears the character sheet's ComboResetsOnNightEnd flag on Equip, so the
/// combo meter carries over between Nights.
/// </summary>
public class OverconfidentTalent : Talent
{
	public override string ReferenceName => "Overconfident";
	public override string Description => "Your Combo Meter doesn't reset at the end of the Night" + StringUtility.FormatTextToReferenceStyle("Warrior is the best class. Fight Me.");
	public override TalentRarity Rarity => TalentRarity.Legendary;



	// Methods: Public
	public override void Equip()
	{
		runManager.CharacterSheet.ComboResetsOnNightEnd = false;
	}
}
