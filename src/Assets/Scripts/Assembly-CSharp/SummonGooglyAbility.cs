/// <summary>
/// Summons three-hit Googly helpers on an 8 s cooldown, with every other behaviour inherited from
/// SummonAbility.
/// </summary>
public class SummonGooglyAbility : SummonAbility
{
    public override string ReferenceName => "Ocuplex";
    public override int BaseCost => 10;
    public override float BaseCooldown => 8f;
    public override string HelperReference => "GooglyHelper";
    protected override int BaseHits => 3;
    public override string EnemyReference => "Googly";
}
