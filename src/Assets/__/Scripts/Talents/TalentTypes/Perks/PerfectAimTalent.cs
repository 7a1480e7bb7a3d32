/// <summary>
/// Rare perk that only sets HasPerfectAim on the character sheet when equipped and clears it when
/// unequipped; any effect comes from code that reads that flag.
/// </summary>
public class PerfectAimTalent : Talent
{
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Perfect Aim";
        }
    }

    public override string Description
    {
        get
        {
            return "Critical Strike Chance Talents appear more often";
        }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.HasPerfectAim = true;
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.HasPerfectAim = false;
    }
}
