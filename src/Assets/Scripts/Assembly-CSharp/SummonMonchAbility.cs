/// <summary>
/// Summons two-hit Monch helpers. Each helper is given a bonus lifesteal chance of 1. The
/// description says Monches lifesteal on enemy kill. SuffixActive always returns true.
/// </summary>
public class SummonMonchAbility : SummonAbility
{
    public override string ReferenceName => "Flockreath";

    public override string Description => base.Description + ". Monches lifesteal on enemy kill";

    protected override bool SuffixActive()
    {
        return true;
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 8f;
    public override string HelperReference => "MonchHelper";
    protected override int BaseHits => 2;
    public override string EnemyReference => "Monch";

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }

        bullet.BonusLifestealChance = 1f;
        return bullet;
    }
}
