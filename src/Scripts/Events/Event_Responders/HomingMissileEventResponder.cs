/*
 * Spawns a homing missile at this object's position. It travels in the triggering bullet's
 * direction when the trigger is a Bullet, and in a random direction otherwise.
 */
using UnityEngine;

public class HomingMissileEventResponder : AttackEventResponder
{

	protected override void Respond()
	{

        Bullet targetAsProjectile = targetAttack as Bullet;
        if (targetAsProjectile != null)
        {
            ArcherClass.SpawnHomingMissileInDirection(targetAsProjectile.TravelDirection, transform.position);
        }
        else
        {
            ArcherClass.SpawnHomingMissileInRandomDirection(transform.position);
        }
    }
}
