/// <summary>
/// Rare damage talent adding 2 attack damage and 0.1 bullet size, both removed on unequip.
/// </summary>
public class SuperDamageUpTalent : DamageUpTalent
{
    protected override string LocalisationReference { get { return "DamageUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override int damageIncrease => 2;
    protected override float bulletSizeIncrease => 0.1f;
}
