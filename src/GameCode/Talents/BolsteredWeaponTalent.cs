/// <summary>
/// Weapon enchant that raises attack damage by a flat 3 for the inherited two-second window after
/// each ability use.
/// </summary>
[TalentID("bolstered_weapon")]
public class BolsteredWeaponTalent : WeaponEnchantTalent
{
    public const int ADDITIONAL_ATTACK_DAMAGE = 3;

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override string ReferenceName { get { return "Bolstered Weapon"; } }

    public override string Description { get { return "Attack Damage is increased by " + ADDITIONAL_ATTACK_DAMAGE.ToString() + " for " + Duration.ToString() + " seconds after using an ability"; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ADDITIONAL_ATTACK_DAMAGE, Duration);
    }

    protected override void AddEnchant(TimedEvent timed_event)
    {
        // Add and remove use the same constant, and WeaponEnchantTalent calls them as a pair per
        // timed event, so the damage returns to its earlier level.
        runManager.CharacterSheet.AttackDamage += ADDITIONAL_ATTACK_DAMAGE;
    }

    protected override void RemoveEnchant(TimedEvent timed_event)
    {
        runManager.CharacterSheet.AttackDamage -= ADDITIONAL_ATTACK_DAMAGE;
    }
}
