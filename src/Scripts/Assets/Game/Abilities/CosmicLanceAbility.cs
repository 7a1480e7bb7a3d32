/*
 * Throws a piercing lance a random distance, with extra range on east and west throws. The lance
 * stays where it stops instead of being destroyed. Once landed, an enemy hitting it triggers a
 * nova explosion worth six times the ability's damage. Active lances are counted through a shared
 * tag, and no more than ten exist at once; the oldest is removed to make room for a new one.
 * Explosions are skipped while combat-wide per-frame or nova limits are reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CosmicLanceAbility : ProjectileAbility
{
    /// <summary>
    /// Example: at the base Damage of 3, the explosion deals round(3 * 6) = 18.
    /// </summary>
    private const float EXPLOSION_DAMAGE_MULTIPLIER = 6.0f;
    private const float HORIZONTAL_LANE_RANGE_INCREASE = 1f;

    private const string LANCE_TAG = "Lance";

    /// <summary>
    /// This ability may be held more than once, and all copies share the ten-lance cap because they
    /// use the same tag.
    /// </summary>
    public override bool CanHaveMultipleCopies => true;

    public override string ReferenceName => "Cosmic Lance";
    public override string Description => "Fire a lance that pierces enemies and deals " + Damage.ToString() + " damage. It then sticks in the ground and explodes dealing " + explosionDamage.ToString() + " damage when hit";

    protected override string GetLocalizedDescription()
    {
        return string.Format(
            base.GetLocalizedDescription(),
            Damage,
            explosionDamage
        );
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 4;
    public override float ProjectileSpeed => 7;
    /// <summary>
    /// The range is re-rolled on each read, anywhere from 3.5 to 4.5.
    /// </summary>
    public override float ProjectileRange => Random.Range(3.5f, 4.5f);
    private int explosionDamage => Mathf.RoundToInt(Damage * EXPLOSION_DAMAGE_MULTIPLIER);

    public override int BaseDamage => 3;

    /// <summary>
    /// LANCE_TAG is the key that FireProjectile looks up in combatManager.ActiveAttacksByTag to
    /// count active lances.
    /// </summary>
    public override List<string> GetTagsToAdd()
    {
        List<string> tags = base.GetTagsToAdd();
        tags.Add(LANCE_TAG);
        return tags;
    }

    protected string prefabReference => "SagesLance";

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(prefabReference);
    
    /// <summary>
    /// The value is rolled fresh on each read, between -0.25 and the inherited
    /// EXPANDING_CAST_PROBABILITY.
    /// </summary>
    public float PositionOrthogonalOffset => Random.Range(-0.25f, EXPANDING_CAST_PROBABILITY);

    protected override Bullet FireProjectile(Direction direction)
    {
        //Maximum number concerns performance
	    const int MAXIMUM_TOTAL_LANCES_MADE = 10;
        // When ten or more lances carry the tag, the oldest entry at index 0 goes. A null entry is
        // removed from the list, and a live lance is told to Die.
        if (combatManager.ActiveAttacksByTag.ContainsKey(LANCE_TAG) && combatManager.ActiveAttacksByTag[LANCE_TAG].Count >= MAXIMUM_TOTAL_LANCES_MADE) {
            Attack oldestLance = combatManager.ActiveAttacksByTag[LANCE_TAG][0];
            if (oldestLance == null) {
                combatManager.ActiveAttacksByTag[LANCE_TAG].Remove(oldestLance);
            } else {
                oldestLance.Die();
            }
            // If the count is still at the cap after that, this throw produces nothing.
            if (combatManager.ActiveAttacksByTag[LANCE_TAG].Count >= MAXIMUM_TOTAL_LANCES_MADE) { return null; }
        }

        Bullet victimiser = base.FireProjectile(direction);
        if (victimiser == null) { return null; }

        // DestroyOnRangeReached is set to false so the lance survives reaching its range.
        // OnMaxRangeReached then turns it into a landed lance.
        victimiser.EnableMaxPiercing();
        victimiser.DestroyOnRangeReached = false;
        victimiser.CanHitSameTargetMultipleTimes = true;
        victimiser.OnMaxRangeReached.AddListener(OnMaxRangeReached);

        // Example: a rolled range of 4 becomes 5 when thrown east or west.
        if (direction == Direction.East || direction == Direction.West) { victimiser.SetRange(victimiser.Range + HORIZONTAL_LANE_RANGE_INCREASE); }

        return victimiser; 
    }

    /// <summary>
    /// The base fire position is shifted sideways by the random orthogonal offset, so lances thrown
    /// in the same direction spread out across the lane.
    /// </summary>
    public override Vector2 FirePosition(Direction direction)
    {
        Vector2 defaultPosition = base.FirePosition(direction);
        Vector2 position = InputManager.OrthogonalVectors[direction] * PositionOrthogonalOffset;
        return defaultPosition + position;
    }

    /// <summary>
    /// The lance stops moving, and from then on an enemy damaging it triggers an explosion. Its
    /// piercing is set to 0.
    /// </summary>
    public void OnMaxRangeReached(Attack attack)
    {
        Bullet lance = (Bullet)attack;

        lance.StopMovement = true;
        lance.OnUnitDamaged.AddListener(OnUnitHitAfterLanding);
        lance.SetPiercing(0);
    }

    /// <summary>
    /// Non-enemy units never trigger the explosion. The explosion is placed at the lance's
    /// position.
    /// </summary>
    public void OnUnitHitAfterLanding(Attack attack, Unit unit)
    {
        if (!(unit is EnemyUnit)) { return; }

        Vector3 position = attack.transform.position;
        CreateExplosion(position);
    }

    private const string BURNING_EXPLOSION_PREFAB_REFERENCE = "FlameTrapNovaParticles";

    /// <summary>
    /// The particle object is requested from resourcesManager with the flag set to true. The Nova
    /// is then added onto that object.
    /// </summary>
    public GameObject GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(BURNING_EXPLOSION_PREFAB_REFERENCE, true).gameObject;
    }

    /// <summary>
    /// Nova radius in world units, and the time it takes to expand to that radius.
    /// </summary>
    private const float EXPLOSION_RADIUS = 1;
    private const float EXPLOSION_EXPANSION_TIME = 0.5f;

    private void CreateExplosion(Vector3 position)
    {
        //This is slighlty problematic because it can go past the limit but it's easy
        if (!CombatManager.CanAddMoreAttacksThisFrame) { return; }
        // Both combat-wide limits are checked first, and no explosion is created if either is
        // reached.
        if (!combatManager.CanAddMoreNovas()) { return; }
        
        // The nova is fired with explosionDamage and then has knockback disabled.
        Nova explosion = GetNovaInstance().AddComponent<Nova>();
        explosion.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, explosionDamage, 1, -1);
        explosion.KnockbackDisabled = true;
    }
}
