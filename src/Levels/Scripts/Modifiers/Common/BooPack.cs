/*
 * Builds a wave of three "Buster" enemies moving only sideways and 1.5 seconds apart, then
 * subscribes to each spawned enemy's damage event. When an attack hits one of them, a Feared
 * status is tried on the enemy that attack hit most recently, unless that enemy is dead.
 */
using System.Collections.Generic;
using UnityEngine;

public class BooPack : EnemyPack
{
    /// <summary>
    /// Stored as a float, but the loop compares against it, so 3f still yields i = 0, 1, 2.
    /// </summary>
    const float BUSTERS_TO_SPAWN = 3f;
    const float TIME_BETWEEN_SPAWNS = 1.5f;

    public override string Description => string.Format(base.Description, BUSTERS_TO_SPAWN);
    public override TalentRarity Rarity => TalentRarity.Common;
    public override string RepresentativeEnemyReference => "Buster";

    public override List<EnemyWaveParticipent> GenerateWaveParticipents()
    {
        List<EnemyWaveParticipent> participents = new List<EnemyWaveParticipent>();

        Direction move_direction = Direction.None;
        // Offsets come out as 0, 1.5 and 3 seconds.
        for (int i = 0; i < BUSTERS_TO_SPAWN; i++)
        {
            List<Direction> excluded_directions = new List<Direction>();
            excluded_directions.Add(move_direction);
            // North and South are always excluded. Only the previous direction varies, so
            // consecutive Busters avoid sharing a direction.
            excluded_directions.Add(Direction.North);
            excluded_directions.Add(Direction.South);
            move_direction = InputManager.GetRandomDirection(excluded_directions);

            participents.Add(new EnemyWaveParticipent()
            {
                EnemyReference = "Buster",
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

        enemy.OnDamageTakenFromAttack.AddListener(OnEnemyDamageTaken);
    }

    /// <summary>
    /// A null attack is ignored. The target comes from attack.MostRecentEnemyHit rather than from
    /// the enemy whose event fired, and a dead target gets no status.
    /// </summary>
    private void OnEnemyDamageTaken(Attack attack)
    {
        if (attack == null)
        {
            return;
        }

        EnemyUnit enemy_hit = attack.MostRecentEnemyHit;
        if (enemy_hit.Dead)
        {
            return;
        }

        enemy_hit.TryAddStatusEffect(new FearedStatusEffect());
    }
}
