/*
 * Builds a one-enemy wave: a single Mega Blob enters from the north or south with 50% bonus
 * health. When it spawns, it is enlarged, stops splitting into blobs, gets a clear-body animator,
 * and shows small sprites of three other enemies drawn inside it. When it dies, OnBlobDied spawns
 * the real versions of those enemies at its position and tosses each one to a spot near the
 * player. enemiesToSpawn drives both the inner sprites and the spawns on death, so the two always
 * match in order and count.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class BreakfastPack : EnemyPack 
{
    public override string Description
    {
        get
        {
            return string.Format(base.Description, Manager.Get<LocalizationManager>().GetLocalizedChallengeLevel(ChallengeLevel));
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    /// <summary>
    /// Used only to fill the localized challenge-level word into the base description.
    /// </summary>
    protected virtual EnemyChallengeLevel ChallengeLevel { get { return EnemyChallengeLevel.Easy; } }
    public override string RepresentativeTalentIcon { get { return "ChefsHat"; } }

    /// <summary>
    /// Local scale of each inner sprite, set relative to the blob because the sprite is parented to
    /// it.
    /// </summary>
    protected virtual float innerEnemyScale => 0.35f;
    protected virtual float BonusHealthRatio => 0.5f;

    /// <summary>
    /// Each access builds a new list. Subclasses change which enemies are shown and released on
    /// death by overriding this.
    /// </summary>
    protected virtual List<string> enemiesToSpawn => new List<string>()
    {
        "Lorge",
        "Googly",
        "Crawley"
    };

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        // The 50/50 coin flip picks a vertical lane, so the blob never arrives from the east or
        // west.
        Direction travelDirection = Random.value < 0.5f ? Direction.North : Direction.South;

        listToReturn.Add(new EnemyWaveParticipent()
        {
            EnemyReference = "Mega Blob",
            SpawnTimeOffset = 0f,
            TravelDirection = travelDirection,
            HeightOffset = 0.25f,
            BonusHealthRatio = BonusHealthRatio,
            EliteTrait = EliteTraitType.None
        });

        return listToReturn;
    }

    /// <summary>
    /// The cast to Blob assumes every enemy spawned by this pack is a Blob. BlobsToSpawnOverride =
    /// 0 turns off the blob's normal splitting, so only the enemies released in OnBlobDied appear.
    /// </summary>
    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        Blob blob_enemy = enemy as Blob;
        blob_enemy.BlobsToSpawnOverride = 0;
        blob_enemy.SetScaleMultiplier(1.5f, 0f);
        blob_enemy.Animator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController("Blob_Clear");
        
        // Each pass makes one decorative sprite. Nothing here is a live enemy until the blob dies.
        for (int i = 0; i < enemiesToSpawn.Count; i++)
        {
            GameObject innerEnemyPrefab = Object.Instantiate(resourcesManager.GetAbilityPrefab("DrawBehindEnemies"));

            SpriteRenderer innerEnemySprite = innerEnemyPrefab.GetComponent<SpriteRenderer>();

            // The prefab is looked up only to borrow its sprite.
            EnemyUnit innerEnemyPrefab_Actual = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == enemiesToSpawn[i]);

            innerEnemySprite.sprite = innerEnemyPrefab_Actual.GetComponent<SpriteRenderer>().sprite;
            innerEnemyPrefab.transform.SetParent(enemy.transform);
            innerEnemyPrefab.transform.localScale = Vector3.one * innerEnemyScale;
            // Adding i raises each later sprite one sorting step above the one before, so they
            // overlap in a fixed order.
            innerEnemySprite.sortingOrder += i;

            // The sprites are spaced evenly on a circle of radius 0.15. With three entries: i=0
            // gives angle 0 and (0.15, 0); i=1 gives 120° and about (-0.075, 0.13); i=2 gives 240°
            // and about (-0.075, -0.13).
            float angle_in_radians = i * Mathf.PI * 2 / enemiesToSpawn.Count;
            float x_offset = Mathf.Cos(angle_in_radians) * 0.15f;
            float y_offset = Mathf.Sin(angle_in_radians) * 0.15f;
            Vector3 child_position = new Vector3(x_offset, y_offset, 0f);

            // The whole ring is shifted by (-0.1, -0.35). For example, i=0 ends at a local
            // position of (0.05, -0.35, 0).
            innerEnemyPrefab.transform.localPosition = child_position + (Vector3.down * 0.35f) + (Vector3.left * 0.1f);
        }

        blob_enemy.OnUnitDied.AddListener(OnBlobDied);
    }

    private void OnBlobDied(Unit unit)
    {
        // For each name, a real enemy is spawned at a spawnpoint facing the blob's travel
        // direction or its opposite. It is then moved onto the blob's corpse and tossed toward the
        // player.
        EnemyUnit mega_blob_enemy = unit as EnemyUnit;

        for (int j = 0; j < enemiesToSpawn.Count; j++)
        {
            string random_valid_enemy = enemiesToSpawn[j];
            EnemyUnit enemyprefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == random_valid_enemy);

            Direction target_direction = InputManager.GetRandomDirection(
                new List<Direction>() { mega_blob_enemy.CurrentTravelDirection, InputManager.GetOppositeDirection(mega_blob_enemy.CurrentTravelDirection) }
            );

            Spawnpoint spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == target_direction);

            // The spawnpoint is used only for spawning. The next lines move the new enemy to the
            // blob's position straight away.
            EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(enemyprefab, spawnpoint, global::EliteTraitType.None);
            bone_pile_enemy.SetBonusHealthRatio(BonusHealthRatio);
            bone_pile_enemy.transform.position = mega_blob_enemy.transform.position;
            // Collision stays off and particles stay on while the enemy is in the air. The tween's
            // onComplete callback restores both.
            bone_pile_enemy.IgnoreCollision = true;
            bone_pile_enemy.SetParticleStatus(true);

            float minWebDist = 4.5f;
            float maxWebDist = 5.5f;

            // The landing point is 4.5–5.5 units from the player's floored position, along the
            // vector for the direction opposite target_direction.
            Vector3 toss_position = runManager.PlayerFlooredPosition + (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(target_direction)] * Random.Range(minWebDist, maxWebDist));

            float jump_height = Random.Range(1.5f, 2f);

            // Under DOTween's DOJump(end, power, jumps, duration), jump power is fixed at 1. The
            // random 1.5–2 value in jump_height becomes the tween's duration, while the 720° spin
            // lasts a fixed 1 second.
            Tween tween = bone_pile_enemy.transform.DOJump(toss_position, 1f, 1, jump_height);
            bone_pile_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);

            tween.onComplete += () =>
            {
                // UpdateDefaultPosition runs after landing, so the enemy's normal movement
                // continues from the landing spot.
                bone_pile_enemy.UpdateDefaultPosition();
                bone_pile_enemy.IgnoreCollision = false;
                bone_pile_enemy.SetParticleStatus(false);
            };
        }
    }
}
