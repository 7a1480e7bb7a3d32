/*
 * Places stationary traps (speed 0) a short random distance in front of the player and records
 * each one in mineInstances. When a trap damages a unit, a frost nova is created at the trap's
 * position. The nova has radius 1, expands over 0.5 seconds and deals the trap's damage. Every
 * enemy the nova damages gets Frostbite. No nova is made when the combat manager reports that
 * attacks or novas are at their limit for now.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FrostTrapAbility : PermanentProjectileAbility
{
    private const int NORMAL_ATTACK_DAMAGE = 5;
    private const float EXPLOSION_RADIUS = 1f;
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;
    private const float ATTACK_DAMAGE_RATIO = 1f;

    private const string FROST_TRAP_PREFAB_REFERENCE = "FrostTrap";
    private const string EXPLOSION_PREFAB_REFERENCE = "FrostTrapNovaParticles";

    public override string ReferenceName { get { return "Frost Trap"; } }
    public override string Description { get { return "Place a trap dealing " + 100f.ToString() + "% of your Attack Damage (" + BaseDamage.ToString() + ") and applying " + StatusEffectsToDisplay()[0].Name + " to all nearby enemies on impact (Maximum " + MaximumObjectCount.ToString() + " Traps)"; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f, BaseDamage, StatusEffectsToDisplay()[0].Name, MaximumObjectCount);
    }
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> ret = new List<GameplayElement>();
        ret.Add(new TrapsGameplayElement());
        return ret;
    }
    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 6; } }
    public override int BaseMaxCharges { get { return 3; } }
    public override float ProjectileSpeed { get { return 0f; } }
    public override int MaximumObjectCount { get { return 15; } }
    /// <summary>
    /// Example: attack damage 7 and trap bonus 2 give ceil(1 * 7) + 2 = 9. With no run it is 5.
    /// </summary>
    public override int BaseDamage { get { if (runManager == null) { return Mathf.CeilToInt(NORMAL_ATTACK_DAMAGE); } return Mathf.CeilToInt(ATTACK_DAMAGE_RATIO * runManager.CharacterSheet.AttackDamage) + runManager.CharacterSheet.BonusTrapDamage; } }
    /// <summary>
    /// Each read draws a new random value, so each trap lands 1 to 2.5 units ahead.
    /// </summary>
    public float MinePositionForwardOffset { get { return Random.Range(1f, 2.5f); } }
    /// <summary>
    /// The sideways offset runs from -0.25 up to the shared EXPANDING_CAST_PROBABILITY constant,
    /// drawn anew on each read.
    /// </summary>
    public float MinePositionOrthogonalOffset { get { return Random.Range(-0.25f, EXPANDING_CAST_PROBABILITY); } }
    public override GameObject ProjectilePrefab { get { return resourcesManager.GetAbilityPrefab(FROST_TRAP_PREFAB_REFERENCE); } }

    public GameObject GetNovaInstance() { return resourcesManager.GetParticleSystem(EXPLOSION_PREFAB_REFERENCE, true).gameObject; }

    public override bool RotateToDirection { get { return false; } }

    public override List<string> GetTagsToAdd()
    {
        List<string> ret = new List<string>();
        ret.Add("Trap");
        return ret;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> ret = new List<StatusEffect>();
        ret.Add(new FrostbiteStatusEffect());
        return ret;
    }

    public List<Bullet> mineInstances = new List<Bullet>();

    public override Vector2 FirePosition(Direction direction) //Spawns on the Player
    {
        // Example: facing (1, 0) from (0, 0), with a forward draw of 2 and a sideways draw s,
        // gives (2, 0) plus s times that direction's orthogonal vector.
        Vector2 positionToSpawn = playerUnit.transform.position;
        Vector2 forwardOffset = InputManager.DirectionVectors[direction] * MinePositionForwardOffset;
        Vector2 orthogonalOffset = InputManager.OrthogonalVectors[direction] * MinePositionOrthogonalOffset;

        return positionToSpawn + forwardOffset + orthogonalOffset;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null) { return null; }

        bullet.OnUnitDamaged.AddListener(OnUnitHit);
        // Every fired trap is appended to the public list.
        mineInstances.Add(bullet);
        return bullet;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        // The nova is centred on the trap, not on the unit that set it off.
        Vector3 position = attack.transform.position;

        CreateExplosion(position);
    }

    private void CreateExplosion(Vector3 position)
    {
        // Both limits are checked before a nova is made; if either is reached the trigger makes no
        // explosion and no Frostbite is applied.
        if (CombatManager.CanAddMoreAttacksThisFrame == false) { return; }
        if (combatManager.CanAddMoreNovas() == false) { return; }

        // The Nova component is added to a particle system object fetched from the resources
        // manager, and its damage listener is added after Fire.
        Nova frostNova = GetNovaInstance().AddComponent<Nova>();
        frostNova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, BaseDamage, 1);
        frostNova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit != null)
        {
            enemyUnit.TryAddStatusEffect(new FrostbiteStatusEffect());
        }
        else
        {
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }
}
