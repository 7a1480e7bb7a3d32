/*
 * Fires a piercing beam. For each eligible enemy it hits, the beam applies Shrink in Standard mode
 * or Shred in other modes, then clones the enemy. Bosses, barricades, Defiant elites, non-enemies
 * and enemies already marked Shrunk are left alone. The clone gets fresh copies of the original's
 * status effects and loses Confused, Feared, Stunned and any particle systems. Both units are
 * nudged by independent small random offsets, set to zero scale and revealed again. The displayed
 * status effect follows the same mode choice and falls back to Shrink when there is no run.
 */
using System.Collections.Generic;
using UnityEngine;

public class FaultyShrinkRayAbility : ProjectileAbility
{
    private const float MINIMUM_SPAWN_DISTANCE = 0.05f;
    private const float MAXIMUM_SPAWN_DISTANCE = 0.15f;

    private const string RAYBEAM_PREFAB_REFERENCE = "RayBeam";

    public override string ReferenceName { get { return "Vortech Shrink-Ray"; } }
    public override string Description { get { return "Fire a beam of energy, applying " + StatusEffectsToDisplay()[0].Name + " to all enemies in a direction then duplicating them!"; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name);
    }
    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 20f; } }
    public override float ProjectileSpeed { get { return 10f; } }
    public override int BaseMaxCharges { get { return 1; } }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        if (runManager == null || runManager.GameMode == GameMode.Standard)
        {
            List<StatusEffect> ret = new List<StatusEffect>();
            ret.Add(new ShrinkStatusEffect());
            return ret;
        }
        else
        {
            List<StatusEffect> ret = new List<StatusEffect>();
            ret.Add(new ShredStatusEffect());
            return ret;
        }
    }
    public override GameObject ProjectilePrefab { get { return resourcesManager.GetAbilityPrefab(RAYBEAM_PREFAB_REFERENCE); } }

    protected override Bullet FireProjectile(Direction direction)
    {
        // The base returns null when no bullet was made, so the listener setup below is skipped in
        // that case.
        Bullet b = base.FireProjectile(direction);
        if (b == null) { return null; }

        b.OnUnitDamaged.AddListener(OnUnitHit);
        b.EnableMaxPiercing();
        return b;
    }

    /// <summary>
    /// Runs for every enemy the beam damages, because it pierces; the guard clauses below decide
    /// which ones get duplicated.
    /// </summary>
    public void OnUnitHit(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if (enemyUnit == null) { return; }
        if (enemyUnit is Barricade) { return; }
        if (enemyUnit.IsBoss) { return; }
        if (enemyUnit.EliteTrait == EliteTraitType.Defiant) { return; }
        if (enemyUnit.Shrunk) { return; }


        if (runManager.GameMode == GameMode.Standard)
            enemyUnit.TryAddStatusEffect(new ShrinkStatusEffect());
        else
            enemyUnit.TryAddStatusEffect(new ShredStatusEffect());

        // Cloning happens after the effect is applied, so the copy loop in CloneEnemy also sees
        // the Shrink or Shred just added, if it was accepted.
        CloneEnemy(enemyUnit);
    }

    /// <summary>
    /// Example: draws of 0.08 and 0.12 with signs + and - give (0.08, -0.12). The Vector2 becomes a
    /// Vector3 with z = 0.
    /// </summary>
    private Vector3 GetOffset() //There is a 0.05 (MINIMUM_SPAWN_DISTANCE) to 0.15 (MAXIMUM_SPAWN_DISTANCE) end random difference on both axes, and randomly +/- on both axes
    {
        float xOffset = Random.Range(MINIMUM_SPAWN_DISTANCE, MAXIMUM_SPAWN_DISTANCE);
        float yOffset = Random.Range(MINIMUM_SPAWN_DISTANCE, MAXIMUM_SPAWN_DISTANCE);

        float xSign = (Random.value < 0.5f) ? 1 : -1;
        float ySign = (Random.value < 0.5f) ? 1 : -1;

        return new Vector2(xSign * xOffset, ySign * yOffset);
    }

    private void CloneEnemy(EnemyUnit enemy)
    {
        // The clone has its Confused, Feared and Stunned states cleared, and its copied particle
        // systems destroyed.
        EnemyUnit instance = levelManager.CloneEnemyUnit(enemy);

        instance.Confused = false;
        instance.Feared = false;
        instance.Stunned = false;

        foreach (ParticleSystem ps in instance.GetComponentsInChildren<ParticleSystem>())
        {
            Object.Destroy(ps.gameObject);
        }

        for (int i = 0; i < enemy.CurrentStatusEffects.Count; i++)
        {
            // Creates a new instance of each effect's type with its parameterless constructor
            // instead of sharing the original's object. Activator throws for a type without one.
            instance.TryAddStatusEffect((StatusEffect)System.Activator.CreateInstance(enemy.CurrentStatusEffects[i].GetType()));
        }

        // Each unit draws its own offset, so the pair spreads apart around the original spot. Each
        // can move up to about 0.15 on each axis.
        instance.transform.position = enemy.transform.position + GetOffset();

        enemy.transform.position = enemy.transform.position + GetOffset();

        // Both units start at zero scale before Reveal is called with the shared constant.
        instance.transform.localScale = Vector3.zero;
        instance.Reveal(EXPANDING_CAST_PROBABILITY);

        enemy.transform.localScale = Vector3.zero;
        enemy.Reveal(EXPANDING_CAST_PROBABILITY);
    }
}
