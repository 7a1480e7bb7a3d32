using System.Linq;

/// <summary>
/// Weapon enchant that cuts the time between attacks by 20% of its current value while active. It
/// records the amount taken so that removal restores exactly that amount.
/// </summary>
[TalentID("enchanted_weapon")]
public class EnchantedWeaponTalent : WeaponEnchantTalent
{
    public const float TIME_BETWEEN_ATTACKS_REDUCTION = 0.2f;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override string ReferenceName { get { return "Enchanted Weapon"; } }

    public override string Description { get { return "Attack Speed is increased by " + (100.0f * TIME_BETWEEN_ATTACKS_REDUCTION).ToString() + "% for " + Duration.ToString() + " seconds after using an ability"; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100.0f * TIME_BETWEEN_ATTACKS_REDUCTION).ToString(), Duration);
    }

    protected override void AddEnchant(TimedEvent timed_event)
    {
        // The cut is relative to the value at proc time. For example, 0.5 seconds gives 0.1,
        // leaving 0.4, and the 0.1 is stored on the timed event.
        float time_between_attacks_reduction = runManager.CharacterSheet.TimeBetweenAttacks * TIME_BETWEEN_ATTACKS_REDUCTION;

        runManager.CharacterSheet.TimeBetweenAttacks -= time_between_attacks_reduction;
        timed_event.AssociatedValues.Add(time_between_attacks_reduction);
    }

    protected override void RemoveEnchant(TimedEvent timed_event)
    {
        // The stored amount is added back rather than recomputing 20%, because the stat may have
        // changed in the meantime. If nothing was stored, FirstOrDefault yields 0.
        runManager.CharacterSheet.TimeBetweenAttacks += timed_event.AssociatedValues.FirstOrDefault();
    }
}
