using System.Linq;

/// <summary>
/// Weapon enchant that reduces reload time by 25% of its current value for four seconds after
/// ability use. The removed amount is stored on the timed event so expiry adds back exactly that.
/// </summary>
[TalentID("enkindled_weapon")]
public class EnkindledWeaponTalent : WeaponEnchantTalent
{
    public const float TIME_BETWEEN_ATTACKS_REDUCTION = 0.25f;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override string ReferenceName { get { return "Enkindled Weapon"; } }

    public override string Description { get { return "Reload Speed is increased by " + (100.0f * TIME_BETWEEN_ATTACKS_REDUCTION).ToString() + "% for " + Duration.ToString() + " seconds after using an ability"; } }

    protected override float Duration { get { return 4.0f; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (100.0f * TIME_BETWEEN_ATTACKS_REDUCTION).ToString(), Duration);
    }

    protected override void AddEnchant(TimedEvent timed_event)
    {
        // For example, a reload of 2.0 seconds loses 0.5 and becomes 1.5; the 0.5 is kept on the
        // event.
        float time_between_attacks_reduction = runManager.CharacterSheet.ReloadTime * TIME_BETWEEN_ATTACKS_REDUCTION;

        runManager.CharacterSheet.ReloadTime -= time_between_attacks_reduction;
        timed_event.AssociatedValues.Add(time_between_attacks_reduction);
    }

    protected override void RemoveEnchant(TimedEvent timed_event)
    {
        // The stored amount is restored, not recomputed from the current reload time. With no
        // stored value, FirstOrDefault adds 0.
        runManager.CharacterSheet.ReloadTime += timed_event.AssociatedValues.FirstOrDefault();
    }
}
