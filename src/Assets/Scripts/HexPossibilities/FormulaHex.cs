/*
 * Once activated, this hex listens for every spawned enemy and subscribes to that enemy's death.
 * When an enemy dies, there is a 10% chance that two "Lil' Blob" enemies spawn at its position and
 * jump away. Units tagged "Hex" are skipped. Every blob gets that tag, so blobs never produce
 * further blobs.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
public class FormulaHex : Hex
{
    const float LIL_BLOB_CHANCE = 0.1f;

    const int LIL_BLOBS_TO_CREATE = 2;

    const string ENEMY_REFERENCE = "Lil' Blob";

    public override string Description 
    { 
        get => string.Format(base.Description, 10f, LIL_BLOBS_TO_CREATE); 
    }

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string RepresentativeTalentIcon => "SummonLilBlob";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.OnEnemySpawned.AddListener(OnEnemySpawned);
    }

    void OnEnemySpawned(EnemyUnit enemy_unit)
    {
        enemy_unit.OnUnitDied.AddListener(OnEnemyDied);
    }

    void OnEnemyDied(Unit unit)
    {
        // Random.value lies between 0 and 1, so any roll above 0.1 returns here and roughly one
        // death in ten carries on.
        if(Random.value > LIL_BLOB_CHANCE)
        {
            return;
        }

        EnemyUnit enemy_unit = unit as EnemyUnit;

        if(enemy_unit == null)
        {
            return;
        }

        if(enemy_unit.AbilityTags.Contains("Hex"))
        {
            return;
        }

        EnemyUnit lil_blob_prefab = tg.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == ENEMY_REFERENCE);        

        for (int i = 0; i < LIL_BLOBS_TO_CREATE; i++)
        {
            var lil_blob = enemy_unit.SpawnUnit(lil_blob_prefab);
            lil_blob.transform.position = enemy_unit.transform.position;
            lil_blob.transform.position = enemy_unit.transform.position;
            lil_blob.IgnoreCollision = true;
            lil_blob.SetParticleStatus(true);
            lil_blob.AbilityTags.Add("Hex");

            float min_distance = 3.5f;
            float max_distance = 5.5f;

            // The direction opposite the dying enemy's spawn direction is scaled by a random 3.5
            // to 5.5 and passed to DOJump as its end value.
            Vector3 random_end_offset = InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy_unit.GetSpawnDirection())] * Random.Range(min_distance, max_distance);
            float duration = Random.Range(1f, 2f);

            // While the jump and the two-turn spin run, the blob ignores collision and shows
            // particles.
            var jump = lil_blob.transform.DOJump(random_end_offset, 1, 1, duration);
            lil_blob.transform.DORotate(new Vector3(0, 0, 720), 1f, RotateMode.FastBeyond360);

            // When it lands, its default position is set to where it came down, and collision and
            // particles are turned back to normal.
            jump.onComplete += delegate 
            { 
                lil_blob.UpdateDefaultPosition();
                lil_blob.IgnoreCollision = false;
                lil_blob.SetParticleStatus(false);
            };
        }
    }
}
