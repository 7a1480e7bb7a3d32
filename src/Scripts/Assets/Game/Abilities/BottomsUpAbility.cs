/*
 * Heals the player and throws a bottle that does no damage itself. When the bottle collides with
 * something, it creates an explosion at its own position. The explosion damages nearby units and
 * confuses each enemy it hits. Explosion damage scales with the run's Ability Power multiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BottomsUpAbility : ProjectileAbility
{
    /// <summary>
    /// Flat amount healed each time the ability is used; it does not scale.
    /// </summary>
    private const int HEALTH_TO_RESTORE = 10;

    private const int BASE_EXPLOSION_DAMAGE = 10;

    private LootManager lootManager;

    private const string BOTTLE_PREFAB_REFERENCE = "Bottle";

    public override float ProjectileRange => 6.5f;
    public override string ReferenceName => "Bottoms Up";
    /// <summary>
    /// Indexing [0] relies on GetStatusEffectsToDisplay always returning exactly one effect.
    /// </summary>
    public override string Description => "Gain " + HEALTH_TO_RESTORE.ToString() + " Health Points and throw a bottle that deals " + explosionDamage.ToString() + " damage and appies " + GetStatusEffectsToDisplay()[0].Name + " to nearby enemies";

    protected override string GetLocalizedDescription()
    {
        return string.Format(
            base.GetLocalizedDescription(),
            HEALTH_TO_RESTORE,
            explosionDamage,
            GetStatusEffectsToDisplay()[0].Name
        );
    }

    public override int BaseCost => 5;
    public override float BaseCooldown => 10;
    public override float ProjectileSpeed => 7;
    public override bool RotateToDirection => true;

    /// <summary>
    /// Rounded to the nearest integer. With no run active it is 10. At an Ability Power multiplier
    /// of 1.3 it is round(13.0) = 13.
    /// </summary>
    private int explosionDamage
    {
        get
        {
            if (runManager == null) { return BASE_EXPLOSION_DAMAGE; }
            return Mathf.RoundToInt(BASE_EXPLOSION_DAMAGE * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(BOTTLE_PREFAB_REFERENCE);

    /// <summary>
    /// A new ConfusedStatusEffect is built on every call. It is used only for its display name.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> list = new List<StatusEffect>();
        list.Add(new ConfusedStatusEffect());
        return list;
    }

    /// <summary>
    /// The bottle itself deals 0 damage, so all of this ability's damage comes from the explosion.
    /// </summary>
    public override int BaseDamage => 0;

    /// <summary>
    /// The heal is applied after the base class's use handling, once per use.
    /// </summary>
    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);
        playerUnit.Heal(HEALTH_TO_RESTORE);
    }

    /// <summary>
    /// Returns null without any setup when the base class fires nothing.
    /// </summary>
    protected override Bullet FireProjectile(Direction direction)
    {
        if (lootManager == null) { lootManager = Manager.Get<LootManager>(); }

        Bullet victimiser = base.FireProjectile(direction);
        if (victimiser == null) { return null; }

        // Tags are cleared so the bottle carries none of the ability's default tags.
        victimiser.SetColliderStretchSetting(ColliderStretchSetting.General);
        victimiser.Tags.Clear();
        // The ability hooks OnAttackCollided rather than OnUnitDamaged because the bottle deals no
        // damage of its own.
        victimiser.OnAttackCollided.AddListener(OnUnitDamaged);

        return victimiser;
    }

    /// <summary>
    /// The explosion is centred on the bottle's position at the moment of collision, not on the
    /// unit it touched.
    /// </summary>
    private void OnUnitDamaged(Attack attack, Unit unit)
    {
        ExplosionExecution.CreateExecution(attack.transform.position, explosionDamage, 1, EXPANDING_CAST_PROBABILITY, OnExplosionHit);
    }

    /// <summary>
    /// Only enemy units are confused. Any other unit caught in the explosion is left as it is.
    /// </summary>
    private void OnExplosionHit(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit) { ((EnemyUnit)unit).TryAddStatusEffect(new ConfusedStatusEffect()); }
    }
}
