/// <summary>
/// Adds a flat 0.05 to knockback power while equipped and subtracts the same value on unequip.
/// </summary>
public class KnockbackUpTalent : Talent
{
    public const float KNOCKBACK_POWER_INCREASE = 0.05f;
    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Knockback Up"; } }
    /// <summary>
    /// The constant appears as a raw number, not a percentage, so the text reads "0.05 Knockback
    /// Power".
    /// </summary>
    public override string Description { get { return "You gain " + KNOCKBACK_POWER_INCREASE.ToString() + " Knockback Power"; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), KNOCKBACK_POWER_INCREASE);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.KnockbackPower += KNOCKBACK_POWER_INCREASE;
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.KnockbackPower -= KNOCKBACK_POWER_INCREASE;
    }
}
