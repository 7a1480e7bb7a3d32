/// <summary>
/// Epic talent that, on equip, sets HasTallTale on the character sheet and subscribes ProcTalent to
/// OnTallTaleProcced, so whatever raises that event drives the proc.
/// </summary>
public class TallTaleTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Tall Tale";
        }
    }

    public override string Description
    {
        get
        {
            return "Learning a Talent counts as double for Quest Completions";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.HasTallTale = true;
        runManager.OnTallTaleProcced.AddListener( ProcTalent );
    }
}
