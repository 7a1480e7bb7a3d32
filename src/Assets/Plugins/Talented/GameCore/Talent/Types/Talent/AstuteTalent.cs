/// <summary>
/// Equip sets the character sheet's IsAstute flag and Unequip clears it; the talent has no other
/// effect of its own.
/// </summary>
public class AstuteTalent : Talent
{
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Astute";

    public override string Description => "Magic Point Up Talents appear more often";


    public override void Equip()
    {
        runManager.CharacterSheet.IsAstute = true;
    }


    public override void Unequip()
    {
        runManager.CharacterSheet.IsAstute = false;
    }
}
