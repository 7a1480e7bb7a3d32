/// <summary>
/// Rare perk that only sets HasDeadlyFocus on the character sheet when equipped and clears it when
/// unequipped; any effect comes from code that reads that flag.
/// </summary>
public class DeadlyFocusTalent : Talent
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
            return "Deadly Focus";
        }
    }

    public override string Description
    {
        get
        {
            return "Range Up Talents appear more often";
        }
    }

    public override void Equip()
    {
        runManager.CharacterSheet.HasDeadlyFocus = true;
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.HasDeadlyFocus = false;
    }
}
