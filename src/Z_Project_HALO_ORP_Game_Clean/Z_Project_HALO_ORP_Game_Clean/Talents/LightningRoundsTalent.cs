/*
 * Turns some basic attack bullets into lightning bolts that burst into shocking explosions.
 * ApplyExtraShot tags the chosen bullet, swaps its sprite, scales it up and rotates it, shrinks
 * its collider and attaches a collision listener to that bullet alone. When the bolt collides with
 * an enemy, CreateExplosion spawns a particle Nova at the contact point. The Nova has no
 * knockback, is not an ability and deals no damage. Each unit it reports through OnUnitDamaged
 * goes to OnEnemyHitByExplosion, which adds Shocked. A subclass can swap the particle by
 * overriding explosionPrefabReference, or the effect by overriding OnEnemyHitByExplosion.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningRoundsTalent : RoundsTalent
{
    const string LIGHTNING_BOLT_TAG = "LightningBoltRound";
    const string LIGHTNING_BOLT_PREFAB_REFERENCE = "LightningBoltRound";

    Sprite lightningBolt;
    const float EXPLOSION_RADIUS = 1f;
    const float EXPLOSION_EXPANSION_TIME = .5f;

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override string ReferenceName => "Lightning Rounds";

    public override string Description => $"Your Basic Attacks have a {Mathf.RoundToInt(ProcChance * 100f)}% to fire an additional Lightning Bolt explode and apply {StatusEffectsToDisplay()[0].Name}";

    public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

    public override float BaseProcChance => 0.15f;

    public GameObject LightningBoltPrefab => resourcesManager.GetAbilityPrefab(LIGHTNING_BOLT_PREFAB_REFERENCE);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100f), StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new ShockedStatusEffect());
        return effects;
    }

    public override void Equip()
    {
        base.Equip();
        // The bolt sprite is read from the prefab once at equip and reused for every bolt.
        lightningBolt = LightningBoltPrefab.GetComponent<SpriteRenderer>().sprite;

    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.Tags.Add(LIGHTNING_BOLT_TAG);
        bullet.SetSprite(lightningBolt, -1);
        SpriteRenderer spriteRenderer = bullet.GetComponent<SpriteRenderer>();
        // The scale is multiplied by 10.1 on top of the bullet's current scale.
        bullet.transform.localScale *= 10.1f;
        // Adds a quarter turn beyond the travel-direction rotation that the Firework and Dagger
        // shots use.
        bullet.transform.Rotate(Vector3.forward * (InputManager.DirectionRotations[bullet.TravelDirection] + 90));
        bullet.OverrideColliderSize(0.16f, false);
        // The listener is attached per bullet, so only bolts can cause explosions.
        bullet.OnAttackCollided.AddListener(OnLightningBoltHit);
    }

    void OnLightningBoltHit(Attack attack, Unit unit)
    {
        // Collisions with anything but an enemy make no explosion.
        if (!(unit is EnemyUnit)) return;
        CreateExplosion(attack.MostRecentContactPoint);
    }

    protected virtual string explosionPrefabReference => "FlameTrapNovaParticles";

    public GameObject GetNovaInstance() => resourcesManager.GetParticleSystem(explosionPrefabReference, true).gameObject;

    void CreateExplosion(Vector3 position)
    {
        // When either combat manager limit is reached, the bolt still hits but no explosion is
        // made.
        if (!CombatManager.CanAddMoreAttacksThisFrame) return;
        if (!combatManager.CanAddMoreNovas()) return;
        Nova protoNova = GetNovaInstance().AddComponent<Nova>();

        protoNova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);
        protoNova.KnockbackDisabled = true;
        protoNova.IsAbility = false;
        // The damage passed is 0, so the explosion's effect comes only through the OnUnitDamaged
        // listener added above.
        protoNova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, 0, 1, -1);
    }

    void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        if(unit is EnemyUnit victim)
        {
            OnEnemyHitByExplosion(victim);
        }
        else
        {
            // Non-enemy units reported by the nova get no effect, and the case is logged as an
            // error.
            Debug.LogError("Trying to slow a non-enemy?");
        }
    }

    protected virtual void OnEnemyHitByExplosion(EnemyUnit enemy)
    {
        enemy.TryAddStatusEffect(new ShockedStatusEffect());
    }
}
