/*
 * Summons up to 15 fly helpers spread over the buff duration, one per helper count passed in by
 * the contract base class. AddBuff schedules one timed event per fly, and each event's end spawns
 * a fly fired from the player's position as a projectile that takes its movement stats from the
 * Fly enemy prefab. Each spawn is skipped when the combat manager reports the helper limit.
 */
using System.Linq;
using UnityEngine;

public class PollutedContractAbility : ContractAbility
{
    const int ABSOLUTE_MAXIMUM_FLIES_TO_SUMMON = 15;

    public override string ReferenceName => "Polluted Contract";
    public override string Description => "Instantly kill all active Helpers and Summon a Fly in a random lane for each (Up to a maximum of " + ABSOLUTE_MAXIMUM_FLIES_TO_SUMMON + ")";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ABSOLUTE_MAXIMUM_FLIES_TO_SUMMON);
    }

    public override int BaseCost => 20;
    public override float BaseCooldown => 60;
    public override float BuffDuration => 3;
    protected override Color buffLightColor => Color.yellow;

    protected override void AddBuff(int helper_count)
    {
        base.AddBuff(helper_count);

        int amount = Mathf.Min(helper_count, ABSOLUTE_MAXIMUM_FLIES_TO_SUMMON);

        // Spacing between spawns; for example 4 helpers over 3 seconds gives 0.75, so flies appear
        // at 0, 0.75, 1.5 and 2.25 seconds. With 0 helpers the loop below runs no times.
        float inBetweenTime = BuffDuration / amount;

        for (int t = 0; t < amount; t++)
        {
            float timeOffset = t * inBetweenTime;

            gameEventsManager.AddTimedEvent(timeOffset).OnTimedEventEnded.AddListener(OnTimedEventEnded);
        }
    }
    
    private void OnTimedEventEnded(TimedEvent e)
    {
        SpawnHelper();
    }

    #region Helper Spawning

    #region Projectile Parameters
    /// <summary>
    /// Speed and bob settings are read from the Fly enemy prefab, so the helper moves like that
    /// enemy.
    /// </summary>
    public virtual float ProjectileSpeed => enemyBasis.BaseMovementSpeed;
    public virtual float ProjectileBobSpeed => enemyBasis.BaseBobSpeed;
    public virtual float ProjectileBobOffset => enemyBasis.BobOffset;
    public virtual float ProjectileRange => 1000f;
    public virtual float DirectionalRotationOffset => 0f;
    #endregion

    public virtual float HelperSize => 1f;

    protected virtual int BaseHits => 0;

    public float HelperPositionOrthogonalOffset => Random.Range(-0.25f, 0.25f);

    private Helper helperToSpawn => resourcesManager.GetHelperPrefab(HelperToSpawnReference);
    /// <summary>
    /// Searches the level's enemy prefabs again on every read and yields null when no prefab has
    /// the basis reference name.
    /// </summary>
    private EnemyUnit enemyBasis => levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyBasisReference);

    public virtual string HelperToSpawnReference => "FlyHelper";
    public virtual string EnemyBasisReference => "Fly";

    protected virtual Helper SpawnHelper()
    {
        if (!combatManager.CanAddMoreHelpers())
        {
            return null;
        }

        // The lane is the opposite of a random direction, chosen anew for each fly.
        Direction dir = InputManager.GetOppositeDirection(InputManager.GetRandomDirection());

        Bullet bullet = new FireProjectileExecution()
        {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = helperToSpawn.gameObject,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = runManager.PlayerInstance.transform.position,
            Damage = Damage,
            Direction = dir
        }.FireProjectile();

        if (bullet == null)
        {
            return null;
        }

        Helper helper = bullet.GetComponent<Helper>();

        // Adds to, rather than replaces, the helper's own hit count; the default of 0 leaves it
        // unchanged.
        helper.BaseHits += BaseHits;
        helper.EnemyBasis = enemyBasis;
        helper.SetSizeOverride(HelperSize);
        helper.IsAbility = false;
        helper.FromTalent = true;

        return helper;
    }
    #endregion
}
