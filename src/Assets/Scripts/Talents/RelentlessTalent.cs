/// <summary>
/// Defines a talent that, on Equip, sets the character's strike count multiplier to 2, replacing
/// any existing value rather than adding to it.
/// </summary>
public class RelentlessTalent : Talent
{
    public override string ReferenceName
    {
        get { return "Relentless"; }
    }
    public override string Description
    {
        get { return "Your Strike abilities enhance twice as many Attacks"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Epic; }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.StrikeCountMultiplier = 2f;
    }
}
