/*
 * Spawns Crawleys that each carry a visual rider, and turns each dead Crawley into a real rider
 * enemy that is flung backwards. GenerateWaveParticipents lists the Crawleys, OnEnemySpawned
 * attaches the rider prefab and a death listener, and OnCrawleyDied spawns the rider unit with a
 * jump-and-spin tween. The virtual count, rider name and prefab lookup let subclasses swap in
 * another rider.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class CrawleyJockeyPack : EnemyPack
{
    const float TIME_BETWEEN_SPAWNS = 1f;

    /// <summary>
    /// The plural name comes from the rider prefab found by GetCrawleyJockeyToSpawn. A missing
    /// prefab there would fail here.
    /// </summary>
    public override string Description => string.Format(base.Description, crawleyJockeysToSpawn, GetCrawleyJockeyToSpawn().PluralName);
    public override TalentRarity Rarity => TalentRarity.Common;
    protected virtual int crawleyJockeysToSpawn => 4;
    protected virtual EnemyUnit GetCrawleyJockeyToSpawn() => resourcesManager.ResourcesData.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == crawleyJockeyRider);
    protected virtual string crawleyJockeyRider => "Googly";
    public override string RepresentativeTalentIcon => "TwoByTwo";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();
        for (int i = 0; i < crawleyJockeysToSpawn; i++)
        {
            // Each Crawley gets East or West by coin flip, so a lane may be shared. Offsets run 0,
            // 1, 2 and 3 seconds.
            Direction move_direction = UnityEngine.Random.value < 0.5f ? Direction.East : Direction.West;

            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Crawley",
                SpawnTimeOffset = TIME_BETWEEN_SPAWNS * i,
                TravelDirection = move_direction,
                HeightOffset = 0f,
                EliteTrait = EliteTraitType.None,
            });
        }

        return participents;
    }

    protected override void OnEnemySpawned(EnemyUnit enemy)
    {
        base.OnEnemySpawned(enemy);

        enemy.OnUnitDied.AddListener(OnCrawleyDied);

        // The prefab name joins rider, "Rider" and the travel direction, so the default Googly
        // rider heading East loads "GooglyRiderEast".
        GameObject rider = Object.Instantiate(resourcesManager.GetAbilityPrefab(crawleyJockeyRider + "Rider" + enemy.CurrentTravelDirection.ToString()));
        rider.transform.SetParent(enemy.transform);
        rider.transform.localPosition = Vector3.up * 0.6f;
    }

    private void OnCrawleyDied(Unit unit)
    {
        EnemyUnit dead_crawley = (EnemyUnit)unit;

        // The rider prefab is looked up by ReferenceName in levelManager here, whereas the
        // description uses resourcesManager.
        EnemyUnit bonus_unit = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == crawleyJockeyRider);
        Direction target_direction = (dead_crawley).CurrentTravelDirection;
        // The spawn uses the spawnpoint facing the Crawley's direction, but the new unit is then
        // moved onto the corpse's position.
        Spawnpoint target_spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == target_direction);

        EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(bonus_unit, target_spawnpoint, EliteTraitType.None);
        bone_pile_enemy.transform.position = dead_crawley.transform.position;
        // Collision is switched off and particles on for the flight. Both are reverted only when
        // the jump tween completes.
        bone_pile_enemy.IgnoreCollision = true;
        bone_pile_enemy.SetParticleStatus(true);
        float minimum_launch_distance = 0.5f;
        float maximum_launch_distance = 3.5f;
        // The unit lands opposite its travel direction, 0.5 to 3.5 units away. For example, an
        // East-travelling Crawley sends its rider 2 units west.
        Vector3 target_position = bone_pile_enemy.transform.position + ((Vector3)InputManager.DirectionVectors[InputManager.GetOppositeDirection(target_direction)] * Random.Range(minimum_launch_distance, maximum_launch_distance));
        float jump_duration = Random.Range(1f, 2f);
        // A single hop of height 1 lasting 1 to 2 seconds. The 720-degree spin lasts 1 second, so
        // it may end before the landing.
        Tween tween = bone_pile_enemy.transform.DOJump(target_position, 1f, 1, jump_duration, false);
        bone_pile_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
        tween.onComplete += () =>
        {
            // The landing point becomes the unit's default position, presumably what it returns to
            // afterwards.
            bone_pile_enemy.UpdateDefaultPosition();
            bone_pile_enemy.IgnoreCollision = false;
            bone_pile_enemy.SetParticleStatus(false);
            return;
        };
    }
}
