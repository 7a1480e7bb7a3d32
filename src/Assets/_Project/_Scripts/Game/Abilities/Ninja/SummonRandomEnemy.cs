/*
 * Spawns a copy of one randomly chosen easy or medium locked enemy on the side the player is
 * holding, facing the player. InitialiseForMission picks that enemy. The name, description and
 * icon all read it, so those members depend on the mission being initialised first. The ability
 * has no cooldown and one charge, and more than one copy is allowed.
 */
using System.Linq;
using UnityEngine;

public class SummonRandomEnemyAbility : DirectionalAbility
{
    #region Fields

    // Fields
    private EnemyUnit referenceEnemy;

    #endregion

    #region Properties

    // Properties
    public override string ReferenceName
    {
        get
        {
            return "Create " + this.referenceEnemy.Name;
        }
    }

    protected override string GetLocalizedName()
    {
        return string.Format(base.GetLocalizedName(), this.referenceEnemy.Name);
    }

    public override string Description
    {
        get
        {
            return "Attack the player with a " + this.referenceEnemy.Name + " in target direction";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.referenceEnemy.Name);
    }

    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            return 0f;
        }
    }

    public override int EffectiveMaxCharges
    {
        get
        {
            return 1;
        }
    }

    public override Sprite Icon
    {
        get
        {
            return this.referenceEnemy.GetComponent<SpriteRenderer>().sprite;
        }
    }

    public override bool CanHaveMultipleCopies
    {
        get
        {
            return true;
        }
    }

    public override int BaseMaxCharges
    {
        get
        {
            return 1;
        }
    }

    #endregion

    #region Methods

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();
        // Keeps only locked enemies whose challenge level is Easy or Medium.
        var fittingEnemies = this.levelManager.LockedEnemies.Where(e => e.Enemy.ChallengeLevel == EnemyChallengeLevel.Easy || e.Enemy.ChallengeLevel == EnemyChallengeLevel.Medium).Select(e => e.Enemy).ToList();
        // The integer Random.Range excludes its upper bound, so every index can be picked. The
        // filtered list needs at least one entry, or the index lookup throws.
        this.referenceEnemy = fittingEnemies[Random.Range(0, fittingEnemies.Count)];
    }

    protected override void OnUsed(Direction direction)
    {
        // Replaces the direction argument with the direction currently held.
        direction = this.inputManager.GetCurrentDirectionHeld(true);
        // After the flip, a held South becomes North. The offset below then places the enemy south
        // of the player, facing north toward them.
        direction = InputManager.GetOppositeDirection(direction);
        var offsetFromPlayer = Vector3.zero;
        var playerPosition = this.playerUnit.transform.position;
        // Distances differ by axis: 6.5 below, 7.25 above and 9.5 to either side. Any other
        // direction value leaves the offset at zero, so the enemy spawns on the player.
        switch (direction)
        {
            case Direction.North: offsetFromPlayer = Vector3.down * 6.5f; break;
            case Direction.South: offsetFromPlayer = Vector3.up * 7.25f; break;
            case Direction.East: offsetFromPlayer = Vector3.left * 9.5f; break;
            case Direction.West: offsetFromPlayer = Vector3.right * 9.5f; break;
        }
        var spawnPosition = playerPosition + offsetFromPlayer;

        var unit = Object.Instantiate(this.referenceEnemy);
        unit.transform.position = spawnPosition;
        unit.SetFacingDirection(direction);
        // The unit is handed to the level manager only after its position and facing are set.
        levelManager.AddEnemy(unit);
    }

    #endregion
}
