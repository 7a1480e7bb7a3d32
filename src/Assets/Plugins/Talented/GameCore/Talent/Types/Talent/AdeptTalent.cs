/// <summary>
/// Equip sets the character sheet's IsAdept flag and Unequip clears it; the talent has no other
/// effect of its own.
/// </summary>
public class AdeptTalent : Talent
{
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Adept";

    public override string Description => "Experience Up Talents appear more often";


    public override void Equip()
    {
        runManager.CharacterSheet.IsAdept = true;
    }


    public override void Unequip()
    {
        runManager.CharacterSheet.IsAdept = false;
    }
}
