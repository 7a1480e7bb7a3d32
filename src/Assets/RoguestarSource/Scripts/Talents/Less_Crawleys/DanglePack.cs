/*
 * Drops eight Crawleys onto the field one second apart, each hanging from a web. Each Crawley
 * starts 10 units above a point 3–6 units from the player and slides straight down over 1.5 s.
 * While it falls, collision is off and a web line joins it to the starting point. When the fall
 * ends, the web is destroyed and normal collision returns.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

public class DanglePack : EnemyPack 
{
    private const int CRAWLEYS_TO_SPAWN = 8;
    private const float TIME_BETWEEN_SPAWNS = 1f;

    private const string WEB_PREFAB_REFERENCE = "Web";

    public GameObject WebPrefab { get { return resourcesManager.GetAbilityPrefab(WEB_PREFAB_REFERENCE); } }
    public override string Description { get { return string.Format(base.Description, CRAWLEYS_TO_SPAWN); } }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    public override string RepresentativeEnemyReference { get { return "Crawley"; } }

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> listToReturn = new List<EnemyWaveParticipent>();

        Direction previous_direction = Direction.None;

        for (int i = 0; i < CRAWLEYS_TO_SPAWN; i++)
        {
            // Each call gets a list holding the previous pick. On the first pass that pick is
            // Direction.None.
            Direction new_direction = InputManager.GetRandomDirection(new List<Direction>() { previous_direction });

            listToReturn.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Crawley",
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = new_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None
            });

            previous_direction = new_direction;
        }

        return listToReturn;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        float dist = Random.Range(3f, 6f);
        // The landing point lies on the side of the player opposite the Crawley's travel
        // direction, dist times that direction's vector away.
        Vector3 playerDistOffset = (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(enemy.CurrentTravelDirection)] * dist);
        Vector3 initialJumpHeight = Vector3.up * 10f;

        Vector3 destination = runManager.PlayerFlooredPosition + playerDistOffset;
        // Start height: the enemy is placed 10 units straight above its landing point, and that
        // point also anchors the web.
        Vector3 rest_position = destination + initialJumpHeight;
        enemy.transform.position = rest_position;

        Tween jump_tween = enemy.transform.DOMove(destination, 1.5f);
        enemy.IgnoreCollision = true;
        enemy.SetParticleStatus(true);
        // The tween is handed over as the movement override, so the fall controls the enemy's
        // motion until it finishes.
        enemy.SetMovementOverride(jump_tween);
        
        GameObject web_prefab = Object.Instantiate(WebPrefab);
        LineRendererUtility chain_line_renderer_utility = web_prefab.GetComponent<LineRendererUtility>();
        chain_line_renderer_utility.TargetEnemy = enemy;
        chain_line_renderer_utility.AnchorPosition = rest_position;

        // Collision, particles and the web are all reset together in this callback, so every
        // change made above lasts only for the fall.
        jump_tween.onComplete += () =>
        {
            enemy.IgnoreCollision = false;
            enemy.SetParticleStatus(false);

            Object.Destroy(chain_line_renderer_utility.gameObject);
        };
    }
}
