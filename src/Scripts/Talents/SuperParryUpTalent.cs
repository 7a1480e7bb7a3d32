/// <summary>
/// Rare parry talent adding 0.04 parry chance, with the parry proc subscription turned off.
/// </summary>
public class SuperParryUpTalent : ParryUpTalent
{
    protected override string LocalisationReference { get { return "ParryUp"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override float ParryChanceUpIncrease => 0.04f;
    protected override bool showProc => false;
}
