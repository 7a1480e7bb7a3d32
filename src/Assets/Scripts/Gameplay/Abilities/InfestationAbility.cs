/// <summary>
/// Summons five flies, 0.25 s apart, with base cost 5 and base cooldown 15 s. Cast takes the
/// level's fly prefab when EnemyBasis is unset, then hands off to SummonAbility.
/// </summary>
public class InfestationAbility : SummonAbility
{
    public override string HelperReference => "FlyHelper";

    public override string ReferenceName => "Infestation";
    public override int BaseCost => 5;

    public override float BaseCooldown => 15f;

    public override int BaseSummonCount => 5;

    public override string EnemyReference => "Fly";

    protected override int BaseHits => 0;

    public override float TimeBetweenSummons => 0.25f;

    protected override void Cast()
    {
        if (EnemyBasis == null)
        {
            EnemyBasis = levelManager.FlyPrefab;
        }

        base.Cast();
    }
}
