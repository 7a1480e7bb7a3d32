/*
 * Sends six Crawleys one second apart, then drives their movement itself. At each movement start,
 * a Crawley turns to face the other axis, leaps back toward the player while spinning, and lands.
 * If it lands within one unit, it hits the player. The listener added in OnEnemySpawned is what
 * links each Crawley to OnBossMovementStarted.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

public class DungeonCrawlerPack : EnemyPack 
{
	private const int CRAWLEYS_TO_ADD = 6;
	private const float TIME_BETWEEN_SPAWNS = 1f;
	private const float TIME_BETWEEN_MOVEMENTS = 2f;

    public override string Description { get { return string.Format(base.Description, CRAWLEYS_TO_ADD); } }
    public override string RepresentativeTalentIcon { get { return "ThrownAround"; } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        for (int i = 0; i < CRAWLEYS_TO_ADD; i++)
        {
            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Crawley",
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = InputManager.GetRandomDirection(new List<Direction>() { Direction.North }),
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None
            });
        }

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        // The cast assumes each spawned enemy is a Spodey. The movement interval starts at 0, and
        // the handler raises it to TIME_BETWEEN_MOVEMENTS once a movement begins.
        Spodey spodey_enemy = enemy as Spodey;
        spodey_enemy.OnMovementStarted.AddListener(OnBossMovementStarted);
        spodey_enemy.AverageTimeBetweenMovementsOverride = 0f;
        spodey_enemy.AnimationOverriden = true;
    }

    private void OnBossMovementStarted(Unit unit)
    {
        Spodey spodey_enemy = unit as Spodey;

        Direction random_direction = Direction.None;

        // From here on, movements are spaced TIME_BETWEEN_MOVEMENTS (2 s) apart.
        spodey_enemy.AverageTimeBetweenMovementsOverride = TIME_BETWEEN_MOVEMENTS;

        // If the spodey is moving vertically...
        if (spodey_enemy.MovingFaceDirection == Direction.North || spodey_enemy.MovingFaceDirection == Direction.South)
        {
            spodey_enemy.MovingFaceDirection = Random.value < 0.5f ? Direction.East : Direction.West;
        }
        else
        {
            // Any facing that is not north or south, including None, is treated as horizontal and
            // switched to north or south.
            spodey_enemy.MovingFaceDirection = Random.value < 0.5f ? Direction.North : Direction.South;
        }

        random_direction = spodey_enemy.MovingFaceDirection;
        spodey_enemy.IgnoreCollision = true;
        spodey_enemy.SetParticleStatus(true);

        float distanceFromPlayerOffset = Random.Range(1f, 2f);
        // The leap distance is the current distance to the player minus 1–2 units, kept between 0
        // and 5.5. For example, a distance of 4 with an offset of 1.5 gives 2.5. A distance of 8
        // gives 6.5, which is clamped to 5.5. A distance of 1 gives 0.
        float JumpBackDistance = Mathf.Clamp(spodey_enemy.DistanceFromPlayer - distanceFromPlayerOffset, 0f, 5.5f);
        Vector3 playerDistOffset = (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * JumpBackDistance);
        // The end point passed to DOJump is playerDistOffset itself, used as a world position. The
        // jump lasts 1 s, with jump power 1 and a single hop.
        Tween jump_tween = spodey_enemy.transform.DOJump(playerDistOffset, 1f, 1, 1f);
        spodey_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
        jump_tween.onComplete += () =>
        {
            spodey_enemy.UpdateDefaultPosition();
            spodey_enemy.SetFacingDirection(random_direction);
            spodey_enemy.IgnoreCollision = false;
            spodey_enemy.SetParticleStatus(false);

            // Collision was turned off for the leap, so contact on landing is checked here and
            // passed to OnUnitCollision by hand.
            if(spodey_enemy.DistanceFromPlayer <= 1f)
            {
                spodey_enemy.OnUnitCollision(runManager.PlayerInstance);
            }
        };
    }
}
