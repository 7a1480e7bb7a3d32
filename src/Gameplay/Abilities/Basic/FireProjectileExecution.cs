/*
 * Holds serialisable settings for a single projectile shot and turns them into a live Bullet when
 * FireProjectile is called. Callers fill the public fields first, and the method copies them onto
 * a fresh instance of the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FireProjectileExecution : AttackExecution
{
    public float ProjectileRange = 10f;
    public float ProjectileBobSpeed = 0f;
    public float ProjectileBobOffset = 0f;
    public GameObject ProjectilePrefab;
    public float ProjectileSpeed = 5;
    public bool RotateToDirection = true;
    public bool FadeIn = true;
    public float DirectionalRotationOffset = 0f;
    public List<string> Tags = new List<string>();
    public Vector2 FirePosition;
    public int Damage;
    public Direction Direction;
    public int BonusHits;
    public bool IgnoreAttacksPerFrameLimit;

    public Bullet FireProjectile()
    {
        if (ProjectilePrefab == null)
        {
            Debug.LogError("Projectile prefab doesn't exist");
            return null;
        }
        // IgnoreAttacksPerFrameLimit lets this shot skip the per-frame attack cap that
        // CombatManager applies to other attacks.
        if (!IgnoreAttacksPerFrameLimit && !CombatManager.CanAddMoreAttacksThisFrame)
        {
            return null;
        }

        // GetOrAddComponent lets a prefab without a Bullet component still be fired.
        Bullet projectile = Object.Instantiate(ProjectilePrefab).GetOrAddComponent<Bullet>();
        if (RotateToDirection) 
        {
            // The z rotation is the direction's mapped angle plus the offset, so a direction
            // mapped to 0 with an offset of 90 turns the sprite 90 degrees.
            projectile.transform.Rotate(Vector3.forward * (InputManager.DirectionRotations[Direction] + DirectionalRotationOffset));
        }
        projectile.Tags = Tags;
        projectile.Fire(Direction, FirePosition, ProjectileRange, ProjectileSpeed, Damage);
        // Bob and fade settings are applied after Fire has been called.
        projectile.BobSpeed = ProjectileBobSpeed;
        projectile.BobOffset = ProjectileBobOffset;
        projectile.FadeIn = FadeIn;

        return projectile;
    }
}
