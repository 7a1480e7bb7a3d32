/// <summary>
/// Summons a Queen with a projectile speed of zero. Its AttackEventResponder gets the unscaled 12 s
/// base delay and is flagged to apply cooldown reduction itself. The description and suffix show
/// the scaled figure: 12 × GetCooldownRatio(), for example 9.6 at a ratio of 0.8. Outside a run
/// they show 12.
/// </summary>
public class SummonQueenAbility : SummonAbility
{
    public const float BASE_TIME_BETWEEN_FLIES = 12f;
    public override string HelperReference => "QueenHelper";
    public override string ReferenceName => "Royalty";

    public override string Description => base.Description + ". Queens summon a Fly every " + effectiveTimeBetweenFlies.ToString("0.0") + " seconds (Cooldown Reduction reduces the time between Fly summons)";

    protected override bool SuffixActive()
    {
        return true;
    }

    protected override string GetSuffix() => string.Format(base.GetSuffix(), effectiveTimeBetweenFlies.ToString("0.0"));

    public override int BaseCost => 20;
    public override float BaseCooldown => 35f;
    public override string EnemyReference => "Queen";
    protected override int BaseHits => 1;
    public override float ProjectileSpeed => 0f;

    private float timeBetweenFlies => 12f;
    private float effectiveTimeBetweenFlies => runManager != null ? timeBetweenFlies * runManager.CharacterSheet.GetCooldownRatio() : 12f;

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }

        AttackEventResponder componentInChildren = bullet.GetComponent<AttackEventResponder>();
        if (componentInChildren != null)
        {
            componentInChildren.BaseDelay = timeBetweenFlies;
            componentInChildren.ModifiedByCooldownReduction = true;
        }

        return bullet;
    }
}
