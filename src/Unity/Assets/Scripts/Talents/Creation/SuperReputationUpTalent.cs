/// <summary>
/// Rare variant of the reputation talent that reuses its localisation and doubles the base class's
/// reputation gain increase.
/// </summary>
public class SuperReputationUpTalent : ReputationUpTalent
{
    protected override string LocalisationReference => "ReputationUp";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override float ReputationGainIncrease => base.ReputationGainIncrease * 2f;
}
