/*
 * Spawns a coloured, expanding damage nova at a point and returns its game object, or returns null
 * when the per-frame attack limit or the CombatManager's nova limit has been reached. The
 * colourless overload forwards white to the full overload, so callers must handle a null result
 * from either one.
 */
using UnityEngine;
using UnityEngine.Events;

public class ExplosionExecution : AttackExecution
{
    private const string EXPLOSION_PREFAB_REFERENCE = "Explosion";
    private static GameObject ExplosionPrefab
    {
        get
        {
            return Manager.Get<ResourcesManager>().GetAbilityPrefab(EXPLOSION_PREFAB_REFERENCE);
        }
    }

    private const float DEFAULT_EXPLOSION_RADIUS = 1f;
    private const float DEFAULT_EXPLOSION_EXPANSION_TIME = 0.25f;
    public static GameObject CreateExecution(Vector3 position, int damage, float radius = DEFAULT_EXPLOSION_RADIUS, float expansion_time = DEFAULT_EXPLOSION_EXPANSION_TIME, UnityAction<Attack, Unit> attack_hit_action = null)
    {
        return CreateExecution(position, damage, Color.white, radius, expansion_time, attack_hit_action);
    }

    public static GameObject CreateExecution(Vector3 position, int damage, Color color, float radius = DEFAULT_EXPLOSION_RADIUS, float expansion_time = DEFAULT_EXPLOSION_EXPANSION_TIME, UnityAction<Attack, Unit> attack_hit_action = null)
    {
        if (!CombatManager.CanAddMoreAttacksThisFrame)
        {
            return null;
        }

        if (!Manager.Get<CombatManager>().CanAddMoreNovas())
        {
            return null;
        }

        // A new instance is made from the prefab on each call, after both limit checks have
        // passed.
        GameObject newExplosion = Object.Instantiate<GameObject>(ExplosionPrefab);
        SpriteRenderer sprite_renderer = newExplosion.GetComponent<SpriteRenderer>();
        sprite_renderer.color = color;
        Nova nova = newExplosion.AddComponent<Nova>();
        nova.Fire( position, radius, expansion_time, damage);
        nova.SetParticleStatus(true);
        // The object is scaled by the radius as well as passing it to Fire, so the default radius
        // of 1 leaves the prefab at its authored size.
        nova.transform.localScale = Vector3.one * radius;
        if (attack_hit_action != null)
        {
            // The optional callback runs whenever this nova damages a unit.
            nova.OnUnitDamaged.AddListener(attack_hit_action);
        }

        return newExplosion;
    }
}
