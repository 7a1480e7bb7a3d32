/*
 * Fires one or more projectiles from a shared FireProjectileExecution whenever its attack event
 * fires. Each projectile starts at the triggering attack's position plus a random offset within
 * SpawnOffsetBounds. When the trigger is itself a Bullet, its travel direction, size and speed
 * ratio can pass on to each new bullet. Helper spawns also get BonusHits and the parent helper's
 * owning ability. The ability and talent flags, and optionally the tags, are copied from the
 * trigger.
 */
using UnityEngine;

public class FireProjectileEventResponder : AttackEventResponder
{
    public bool OverrideDirection = true;
    public FireProjectileExecution Execution;
    public int NumberOfExecutions = 1;
    public int BonusHits;
    public float SizeOverride = -1;
    public bool UseBulletsSizeOverride = true;
    public bool UseDamageOfParent;
    public Bounds SpawnOffsetBounds;
    public bool CopyTags;

    public bool SpawnsHelpers;

    protected override void Respond()
    {
        // Responders that spawn helpers do nothing once the combat manager reports it cannot add
        // more helpers.
        if(SpawnsHelpers && !Manager.Get<CombatManager>().CanAddMoreHelpers())
        {
            return;
        }
        Bullet targetAsProjectile = targetAttack as Bullet;

        if (OverrideDirection && targetAsProjectile != null)
        {
            // Execution is changed in place and never reset here, so the overridden direction
            // stays on it for later fires.
            Execution.Direction = targetAsProjectile.TravelDirection;
        }

        for (int i = 0; i < NumberOfExecutions; i++)
        {
            Execution.FirePosition = targetAttack.transform.position + VectorUtility.GetRandomPointInBounds(SpawnOffsetBounds);

            if (UseDamageOfParent)
            {
                Execution.Damage = targetAttack.Damage;
            }
            Bullet new_bullet = Execution.FireProjectile();
            // A null bullet ends the whole loop, so any remaining executions are skipped.
            if(new_bullet == null)
            {
                return;
            }

            // A non-negative SizeOverride wins. The default -1 falls back to the parent bullet's
            // size when UseBulletsSizeOverride is set.
            if(SizeOverride >= 0)
            {
                new_bullet.SetSizeOverride(SizeOverride);
            }
            else if(targetAsProjectile != null && UseBulletsSizeOverride)
            {
                new_bullet.SetSizeOverride(targetAsProjectile.SizeOverride);
            }
            if (targetAsProjectile != null && targetAsProjectile.MovementSpeedRatioOverride >= 0)
            {
                new_bullet.SetMovementSpeedRatioOverride(targetAsProjectile.MovementSpeedRatioOverride);
            }

            Helper new_helper = new_bullet as Helper;
            if(new_helper != null)
            {
                new_helper.BaseHits = BonusHits;

                Helper attack_helper = targetAttack as Helper;

                if (attack_helper != null)
                {
                    new_helper.OwningAbility = attack_helper.OwningAbility;
                }
            }
            new_bullet.IsAbility = targetAttack.IsAbility;
            new_bullet.FromTalent = targetAttack.FromTalent;

            if (CopyTags)
            {
                // ToList builds a new list, so later changes to the child's tags do not touch the
                // parent's.
                new_bullet.Tags = System.Linq.Enumerable.ToList<string>(targetAttack.Tags);
            }
        }
    }
}
