/*
 * An enemy that splits when it dies. After the base death handling it spawns smaller units around
 * its own position, unless the death was self-inflicted. SpawnBlob picks the prefab and
 * BlobsToSpawnOnSplit picks the default count, and subclasses override both to change what the
 * split produces.
 */
using System;
using UnityEngine;

public class Blob : EnemyUnit
{
    // Public variables.
    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.Medium;
    /// <summary>
    /// The base description is a format string, and its first placeholder receives the split count.
    /// </summary>
    public override string LongDescription => string.Format(base.LongDescription, BlobsToSpawnOnSplit);
    public override float BaseMovementSpeed => .5f;
    public override int BaseCollisionDamage => 5;
    public override int BaseExperienceValue => 1;
    public override int MaxHealthPoints => 7;
    public override float BaseBobSpeed => 0.1f;
    public override float BobOffset => .15f;
    public override float MaximumSizeOverride => 1.6f;
    protected override Vector3 buffOffset => Vector3.down * 0.3f;
    public override float BuffScale => 1.25f;
    public override float BaseWeight => 2f;
    /// <summary>
    /// A value of zero or more replaces BlobsToSpawnOnSplit in Die, so zero turns splitting off;
    /// the default of -1 leaves the virtual count in effect.
    /// </summary>
    public int BlobsToSpawnOverride = -1;
    
    // Protected variables.
    public virtual int BlobsToSpawnOnSplit => 2;
    protected virtual float blobOffsetRange => SPEEDY_ELITE_TRAIT_SPEED_RATIO;
    protected virtual float blobOrthogonalOffsetRange => 0.15f;
    public override Vector3 HealthBarOffset => CurrentTravelDirection == Direction.West ? new Vector3(0.15f, 0.45f, 0f) : new Vector3(0.5f, 0.45f, 0f);
    
    public override void Die(bool self_inflicted)
    {
        base.Die(self_inflicted);
        // A self-inflicted death returns before any child is spawned, so only deaths from other
        // sources split the unit.
        if (self_inflicted)
        {
            return;
        }

        int blobs_to_spawn = BlobsToSpawnOnSplit;
        if (BlobsToSpawnOverride >= 0)
        {
            blobs_to_spawn = BlobsToSpawnOverride;
        }
        for (int blob_index = 0; blob_index < blobs_to_spawn; blob_index++)
        {
            EnemyUnit spawned_unit = SpawnBlob();
            Vector3 offset = Vector3.zero;
            // Each child is offset on the vertical and horizontal axes separately. For each axis a
            // magnitude is drawn from the range between the two ratio constants and a coin flip
            // picks its sign, so each child lands on a random side along each axis.
            float offset_value = UnityEngine.Random.Range(NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO, SPEEDY_ELITE_TRAIT_SPEED_RATIO);
            float offset_direction = UnityEngine.Random.value < 0.5f ? 1f : -1f;
            offset += Vector3.up * offset_value * offset_direction;
            offset_value = UnityEngine.Random.Range(NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO, SPEEDY_ELITE_TRAIT_SPEED_RATIO);
            offset_direction = UnityEngine.Random.value < 0.5f ? 1f : -1f;
            offset += Vector3.right * offset_value * offset_direction;
            spawned_unit.transform.position = transform.position + offset;
        }
    }
    
    /// <summary>
    /// Virtual so subclasses can spawn a different prefab; Die repositions whatever unit this
    /// returns.
    /// </summary>
    protected virtual EnemyUnit SpawnBlob()
    {
        return SpawnUnit(levelManager.LilBlobPrefab);
    }
}
