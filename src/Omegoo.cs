/*
 * A larger, slower and tougher variant of the splitting enemy. It spawns the mega blob prefab
 * instead of the small one and reuses the parent's death and scatter logic.
 */
using UnityEngine;
using UnityEngine.Events;

public class Omegoo : Blob
{
    // Public variables.
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Hard;
    public override string LongDescription => string.Format(base.LongDescription, BlobsToSpawnOnSplit);
    public override float BaseMovementSpeed => .4f;
    public override int BaseExperienceValue => 1;
    public override int MaxHealthPoints => 30;
    public override float BaseWeight => 2f;
    /// <summary>
    /// It spawns four children when the level has Alphagoo and otherwise the parent's two; the null
    /// check falls back to two when no level manager is assigned.
    /// </summary>
    public override int BlobsToSpawnOnSplit => levelManager != null && levelManager.HasAlphagoo ? 4 : base.BlobsToSpawnOnSplit;
    
    // Protected variables.
    protected override float blobOffsetRange => .5f;
    protected override float blobOrthogonalOffsetRange => NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO;
    public override Vector3 HealthBarOffset => CurrentTravelDirection == Direction.West ? new Vector3(NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO, SPEEDY_ELITE_TRAIT_SPEED_RATIO, 0f) : new Vector3(0.15f, SPEEDY_ELITE_TRAIT_SPEED_RATIO, 0f);

    protected override EnemyUnit SpawnBlob()
    {
        return SpawnUnit(levelManager.MegaBlobPrefab);
    }
}
