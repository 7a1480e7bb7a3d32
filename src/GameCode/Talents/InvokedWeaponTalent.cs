/// <summary>
/// Epic weapon enchant that gives basic attacks one extra shot for the default two-second window
/// after ability use.
/// </summary>
[TalentID("invoked_weapon")]
public class InvokedWeaponTalent : WeaponEnchantTalent
{
    public override TalentRarity Rarity { get { return TalentRarity.Epic; } }

    public override string ReferenceName { get { return "Invoked Weapon"; } }

    public override string Description { get { return "Your Basic Attacks fire an additional arrow for " + Duration.ToString() + " seconds after using an ability"; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Duration);
    }

    protected override void AddEnchant(TimedEvent timed_event)
    {
        // The increment and decrement pair up through WeaponEnchantTalent, one each per timed
        // event, so the shot count returns to its earlier value.
        runManager.CharacterSheet.ShotsPerBasicAttack++;
    }

    protected override void RemoveEnchant(TimedEvent timed_event)
    {
        runManager.CharacterSheet.ShotsPerBasicAttack--;
    }
}
