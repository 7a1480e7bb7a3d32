using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fires a player basic attack in this bullet's travel direction, offset so it lines up with the
/// bullet.
/// </summary>
public class BasicAttackEventResponder : AttackEventResponder
{
    private RunManager runManager;
    private Bullet targetBullet;

    protected override void Start()
    {
        base.Start();

        runManager = Manager.Get<RunManager>();

        targetBullet = (Bullet)targetAttack;
    }

    protected override void Respond()
    {
        var cachedOffset = runManager.CharacterSheet.ProjectileOffset;
        runManager.CharacterSheet.ProjectileOffset = GetOffset(); //We set our offset to the offset from the angle we are firing at

        runManager.PlayerInstance.ExecuteAttack(targetBullet.TravelDirection, false, true, false); //Fire the attack towards our ally

        runManager.CharacterSheet.ProjectileOffset = cachedOffset; //Set the offset back to cached, to not mess with any possible combo that is being worked on
    }

    /// <summary>
    /// Uses horizontal distance for east/west travel, vertical otherwise; e.g. player x 2 and
    /// bullet x 5 give 3.
    /// </summary>
    private float GetOffset()
    {
        if (targetBullet.TravelDirection == Direction.East || targetBullet.TravelDirection == Direction.West) return Mathf.Abs(runManager.PlayerInstance.transform.position.x - transform.position.x);
        return Mathf.Abs(runManager.PlayerInstance.transform.position.y - transform.position.y);
    }
}
