/// <summary>
/// Summons seven-hit Lorge helpers for 10 cost on an 18 s cooldown. Everything else is inherited
/// from SummonAbility.
/// </summary>
public class SummonLorgeAbility : SummonAbility
{
    public override string ReferenceName => "Pumpkania";
    public override int BaseCost => 10;
    public override float BaseCooldown => 18f;
    public override string HelperReference => "LorgeHelper";
    protected override int BaseHits => 7;
    public override string EnemyReference => "Lorge";
}
