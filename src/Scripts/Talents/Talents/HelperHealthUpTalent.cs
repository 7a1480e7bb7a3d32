/// <summary>
/// On equip, raises the character sheet's bonus hits on ability helpers by one per stack, and fills
/// the displayed and localized text with a fixed value of 5.
/// </summary>
public class HelperHealthUpTalent : Talent
{
    public override string ReferenceName { get { return "Helper Size Up"; } }
    public override string Description
    {
        get
        {
            return "Increases the HP of all Helpers summoned by Abilities and Talents by " + healthIncrease.ToString();
        }
    }

    protected int healthIncrease
    {
        get
        {
            return 5;
        }
    }

    public const int HELPER_HITS_INCREASE_PER_STACK = 1;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), healthIncrease);
    }

    public override void Equip()
    {
        // Base Equip is not called, so this is the only effect of equipping. Each equip adds
        // another point.
        runManager.CharacterSheet.BonusHitsOnAbilityHelpers += HELPER_HITS_INCREASE_PER_STACK;
    }
}
