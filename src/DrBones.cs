/*
 * An enemy that throws BonePilesToCreate bone piles when it dies. Each pile is spawned at the
 * spawn point facing either the doctor's travel direction or its opposite. It copies the doctor's
 * elite trait, and also its recolour when the doctor is elite or a boss. It is then tweened in an
 * arc from the doctor's body to a point 4.5 to 5.5 units from the player's floored position.
 * Collisions stay off and particles stay on until the jump tween completes.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrBones : EnemyUnit
{

    public int BonePilesToCreate = 3;
    public override float BaseMovementSpeed => 0.75f;

    public override int BaseCollisionDamage => 5;

    public override int MaxHealthPoints => 13;

    public override int BaseExperienceValue => 3;

    public override EnemyChallengeLevel ChallengeLevel => EnemyChallengeLevel.None;

    public override Vector3 HealthBarOffset => new Vector3(0.0f, NON_SPEED_ELITE_TRAIT_HEALTH_INCREASE_RATIO, 0f);
    public override string ReferenceName => "Dr. Bones";

    public override void Die(bool self_inflicted)
    {
        base.Die(self_inflicted);

        // The piles are created only after the base death handling has run.
        this.CreateBonePiles(BonePilesToCreate);
    }

    public void CreateBonePiles(int count)
    {
        //The unit does no exist anymore
        if (this == null)
            return;

        for (int i = 0; i < count; i++)
        {
            var bone_pile = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == "Bone Pile");
            var target_directions = new List<Direction>();
            target_directions.Add(CurrentTravelDirection);
            target_directions.Add(InputManager.GetOppositeDirection(CurrentTravelDirection));
            // Each pile picks its own direction from these two candidates through
            // GetRandomDirection, so piles can end up on both sides of the player.
            var target_direction = InputManager.GetRandomDirection(target_directions);
            var target_spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == target_direction);

            EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(bone_pile, target_spawnpoint);

            bone_pile_enemy.SetToEliteTrait(EliteTrait);
            if (IsElite || IsBoss)
            {
                bone_pile_enemy.ApplyRecolour(allIn1ShaderData.RecolourColor);
            }

            bone_pile_enemy.transform.position = this.transform.position;

            //Prevents attacks hitting the object while it is in the air
            bone_pile_enemy.IgnoreCollision = true;
            bone_pile_enemy.SetParticleStatus(true);

            float min_dist = 4.5f; 
            float max_dist = 5.5f;

            // The landing point lies from the player toward the opposite of the pile's direction.
            // For example, a pile facing East lands 4.5 to 5.5 units on the player's West side.
            var jump_position = this.runManager.PlayerFlooredPosition + (Vector3)(InputManager.DirectionVectors[InputManager.GetOppositeDirection(target_direction)] * UnityEngine.Random.Range(min_dist, max_dist));
            float jump_duration = UnityEngine.Random.Range(1.5f, 2.0f);
            // Jump power 1, one jump, lasting 1.5 to 2 s. The 720-degree spin takes 1 s, so it
            // finishes before the landing.
            var tween = bone_pile_enemy.transform.DOJump(jump_position, 1, 1, jump_duration, false);
            bone_pile_enemy.transform.DORotate(new Vector3(0, 0, 720), 1, RotateMode.FastBeyond360);

            tween.onComplete += () =>
            {
                // After landing, the pile's new position becomes its default position, and it can
                // be hit again.
                bone_pile_enemy.UpdateDefaultPosition();
                bone_pile_enemy.IgnoreCollision = false;
                bone_pile_enemy.SetParticleStatus(false);
            };
        }
    }
}
