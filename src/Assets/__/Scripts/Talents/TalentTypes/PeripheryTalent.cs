/// <summary>
/// Rare talent that, each time it is equipped, adds 0.1 to the character sheet's
/// TalentViewDistanceBonusRatio. Both descriptions show that value scaled by 100, as 10.
/// </summary>
public class PeripheryTalent : Talent
{
    private const float VISION_RANGE_INCREASE = 0.1f;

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
            return "Periphery";
        }
    }

    public override string Description
    {
        get
        {
            return "Increase the light provided by Talents on the Talent Tree by " + ( VISION_RANGE_INCREASE * 100f ).ToString() + " %";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format( base.GetLocalizedDescription(), VISION_RANGE_INCREASE * 100f );
    }

    public override void Equip()
    {
        // The bonus is additive, so two equips add 0.2 in total.
        runManager.CharacterSheet.TalentViewDistanceBonusRatio += VISION_RANGE_INCREASE;
    }
}
