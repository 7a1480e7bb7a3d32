/// <summary>
/// Rare MP regen talent that doubles TimeBetweenMPTicksReduction to 0.2 and turns off the
/// regen-tick proc subscription.
/// </summary>
public class SuperMPRegenRateTalent : MPRegenRateTalent
{
    protected override string LocalisationReference { get { return "MPRegenRate"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override bool showProc => false;

    public override float TimeBetweenMPTicksReduction => 2.0f * base.TimeBetweenMPTicksReduction;
}
