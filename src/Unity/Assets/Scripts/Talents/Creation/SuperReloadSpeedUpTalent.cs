/// <summary>
/// Rare variant of the reload-speed talent that reuses its localisation and doubles the base
/// class's reload time reduction.
/// </summary>
public class SuperReloadSpeedUpTalent : ReloadSpeedUpTalent
{
    protected override string LocalisationReference => "ReloadSpeedUp";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override float ReloadTimeReduction => 2f * base.ReloadTimeReduction;
}
