/// <summary>
/// Weapon enchant that adds 12 percentage points of critical strike chance for four seconds after
/// each ability use.
/// </summary>
[TalentID("enchant_weapon_precision")]
public class EnchantWeaponPrecisionTalent : WeaponEnchantTalent
{
    public const float CRITICAL_STRIKE_CHANCE_INCREASE = 0.12f;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override string ReferenceName { get { return "Charmed Weapon"; } }

    public override string Enhancement { get { return "Increase Crit Chance after ability use"; } }

    /// <summary>
    /// The format template is base.Enhancement, filled with the percentage string and the duration.
    /// </summary>
    public override string Description { get { return string.Format(base.Enhancement, (100.0f * CRITICAL_STRIKE_CHANCE_INCREASE).ToString(), Duration); } }

    protected override float Duration { get { return 4.0f; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100.0f * CRITICAL_STRIKE_CHANCE_INCREASE).ToString(), Duration);
    }

    protected override void AddEnchant(TimedEvent timed_event)
    {
        // This is a flat addition, so RemoveEnchant subtracts exactly the same 0.12 even if other
        // effects changed the stat meanwhile.
        runManager.CharacterSheet.CriticalStrikeChance += CRITICAL_STRIKE_CHANCE_INCREASE;
    }

    protected override void RemoveEnchant(TimedEvent timed_event)
    {
        runManager.CharacterSheet.CriticalStrikeChance -= CRITICAL_STRIKE_CHANCE_INCREASE;
    }
}
