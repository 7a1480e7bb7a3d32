/*
 * Places a free spike trap that holds up to three charges and pierces nothing by travel, since its
 * speed is zero. When the trap damages a unit, it spawns a Nova at its position. The Nova's damage
 * is recomputed from the character's attack damage plus bonus trap damage at that moment, and
 * every enemy the Nova hits receives Wounded. Placement, listener wiring and explosion limits
 * follow the same path as the smoke trap: FirePosition, then FireProjectile, then OnUnitHit,
 * CreateExplosion and finally OnUnitHitByFrostNova.
 */
using System.Collections.Generic;
using UnityEngine;
using static InputManager;

#region

#endregion

public class SpikeTrapAbility : PermanentProjectileAbility
{
    #region Explosions

    private const int NORMAL_ATTACK_DAMAGE = 5;

    private const float EXPLOSION_RADIUS = 1f;
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;
    private const float ATTACK_DAMAGE_RATIO = 1f;

    #endregion

    #region Instances

    public List<Bullet> mineInstances = new List<Bullet>();

    #endregion
    
    #region Strings

    public override string ReferenceName => "Spike Trap";

    public override string Description =>
        "Place a trap dealing " + (ATTACK_DAMAGE_RATIO * 100f).ToString() + "% of your Attack Damage (" + BaseDamage +
        ") and applying " + StatusEffectsToDisplay()[0].Name + " to all nearby enemies on impact" + " (Maximum " +
        MaximumObjectCount.ToString() + " Traps)";

    protected override string GetLocalizedDescription()
    {
        // Placeholder order is percentage, damage, status effect name, then the trap cap.
        return string.Format(base.GetLocalizedDescription(), 100f * ATTACK_DAMAGE_RATIO, BaseDamage,
            StatusEffectsToDisplay()[0].Name, MaximumObjectCount);
    }

    #endregion

    #region Library

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> result = new List<GameplayElement>();

        result.Add(new TrapsGameplayElement());

        return result;
    }

    #endregion

    #region Enumerations

    public override int BaseCost => 0;

    public override float BaseCooldown => 6f;

    /// <summary>
    /// Allows up to three stored uses, each recharging on the 6-second cooldown handled by the base
    /// class.
    /// </summary>
    public override int BaseMaxCharges => 3;

    public override float ProjectileSpeed => 0f;

    public override int MaximumObjectCount => 15;

    private const string FROST_TRAP_PREFAB_REFERENCE = "SpikeTrap";

    private const string EXPLOSION_PREFAB_REFERENCE = "SpikeTrapNovaParticles";

    public override int BaseDamage
    {
        get
        {
            // Without a run manager, for example when the description is shown outside a run,
            // damage falls back to the fixed value 5.
            if (runManager == null)
                return Mathf.CeilToInt(NORMAL_ATTACK_DAMAGE);

            // The attack-damage product is rounded up first, and the flat trap bonus is added
            // afterwards. For example, an AttackDamage of 6 with a BonusTrapDamage of 2 gives 6 +
            // 2 = 8.
            return Mathf.CeilToInt(ATTACK_DAMAGE_RATIO * runManager.CharacterSheet.AttackDamage) +
                   runManager.CharacterSheet.BonusTrapDamage;
        }
    }

    public float MinePositionForwardOffset => Random.Range(1f, 2.5f);

    public float MinePositionOrthogonalOffset => Random.Range(-0.25f, 0.25f);

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(FROST_TRAP_PREFAB_REFERENCE);

    public GameObject GetNovaInstance() => resourcesManager.GetParticleSystem(EXPLOSION_PREFAB_REFERENCE).gameObject;

    public override bool RotateToDirection => false;

    #endregion

    #region Tags

    public override List<string> GetTagsToAdd()
    {
        List<string> tagsToAdd = new List<string>();

        tagsToAdd.Add("Trap");

        return tagsToAdd;
    }

    #endregion

    #region StatusEffects

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> result = new List<StatusEffect>();

        result.Add(new WoundedStatusEffect());

        return result;
    }

    #endregion

    #region Fire

    public override Vector2 FirePosition(Direction direction)
    {
        Vector2 result = playerUnit.transform.position;
        // The trap lands 1 to 2.5 direction-vector lengths ahead of the player, with a random
        // sideways offset of up to ±0.25.
        Vector2 forward = DirectionVectors[direction] * MinePositionForwardOffset;
        Vector2 orthogonal = OrthogonalVectors[direction] * MinePositionOrthogonalOffset;

        return result + forward + orthogonal;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;

        // Each unit the trap damages triggers a separate explosion attempt.
        bullet.OnUnitDamaged.AddListener(OnUnitHit);

        mineInstances.Add(bullet);

        return bullet;
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        // The explosion is centred on the trap's own position.
        Vector3 position = attack.transform.position;

        CreateExplosion(position);
    }

    private void CreateExplosion(Vector3 position)
    {
        // If either the per-frame attack limit or the nova limit is reached, the hit produces no
        // explosion and no Wounded effect.
        if (!CombatManager.CanAddMoreAttacksThisFrame) return;
        if (!combatManager.CanAddMoreNovas()) return;

        Nova explosionSliceEffect = GetNovaInstance().AddComponent<Nova>();

        // BaseDamage is read here, so the explosion uses the character's attack damage at the
        // moment of the hit, not at the moment of placement.
        explosionSliceEffect.Fire(
            position,
            EXPLOSION_RADIUS,
            EXPLOSION_EXPANSION_TIME,
            BaseDamage,
            1,
            -1f
        );

        explosionSliceEffect.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;

        if (enemyUnit != null)
        {
            // Every enemy the nova damages receives a new Wounded instance, subject to
            // TryAddStatusEffect.
            enemyUnit.TryAddStatusEffect(new WoundedStatusEffect());
        }
        else
        {
            // Non-enemy units only produce a logged error.
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }

    #endregion
}
