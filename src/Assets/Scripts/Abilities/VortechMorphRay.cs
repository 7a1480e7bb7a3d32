/*
 * Fires a beam that transforms enemies into loot. In Standard mode, or when there is no run
 * manager, the first qualifying enemy hit dies outright. In any other mode it loses half its
 * current health, rounded up, and its scale is halved. In every case a random piece of collected
 * loot then spawns at the enemy's position. Barricades, bosses and Defiant elites are ignored
 * entirely. lootManager is assigned in InitialiseForMission.
 */
using System.Collections.Generic;
using UnityEngine;
using static InputManager;

#region

#endregion

public class VortechMorphRayAbility : ProjectileAbility
{
    #region Strings

    public override string ReferenceName => "Vortech Morph-Ray";

    #endregion

    public override string Description
    {
        get
        {
            // A missing run manager is treated the same as Standard mode.
            if (runManager == null || runManager.GameMode == GameMode.Standard)
            {
                return "Fire a beam of energy, that transforms the first enemy hit into a random piece of Collected Loot";
            }

            // The 0.5 ratio is shown as 50.
            return "Fire a beam of energy, that deals " + WAVES_MODE_PERCENTAGE_HEALTH_DAMAGE * 100f +
                   "% of the enemy's maximum Health Points and creates a random piece of Collected Loot" + StringUtility.FormatTextToReferenceStyle("Effect Unique to Waves Mode");
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> result = new List<GameplayElement>();

        result.Add(new LootGameplayElement());

        return result;
    }

    protected override string GetLocalizedDescription()
    {
        if (runManager == null || runManager.GameMode == GameMode.Standard)
        {
            return base.GetLocalizedDescription();
        }

        return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-VortechMorphRay-DescriptionWaves"), WAVES_MODE_PERCENTAGE_HEALTH_DAMAGE * 100f);
    }

    #region Enumerations

    public override int BaseCost => 0;

    public override float BaseCooldown => 20;

    public override float ProjectileSpeed => 10;

    public override int BaseMaxCharges => 2;

    private const string RAYBEAM_PREFAB_REFERENCE = "RayBeamSmall";

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(RAYBEAM_PREFAB_REFERENCE);

    #endregion

    #region Library

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();

        lootManager = Manager.Get<LootManager>();
    }

    #endregion

    #region FireProjectile

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;

        bullet.OnUnitDamaged.AddListener(OnUnitHit);

        return bullet;
    }

    #endregion

    #region Morph-ray

    private const float WAVES_MODE_PERCENTAGE_HEALTH_DAMAGE = 0.5f;

    private LootManager lootManager;

    public void OnUnitHit(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;

        if (enemyUnit == null) return;

        // Excluded enemies take no effect and produce no loot.
        if (enemyUnit is Barricade) return;
        if (enemyUnit.IsBoss) return;
        if (enemyUnit.EliteTrait == EliteTraitType.Defiant) return;
        
        // Only Standard mode kills the enemy outright; every other game mode takes the damage
        // branch below.
        if (runManager.GameMode == GameMode.Standard)
        {
            enemyUnit.Die(true);
        }
        else
        {
            // For example, an enemy with 15 current health takes ceil(7.5) = 8 damage.
            var healthPoints = Mathf.CeilToInt(enemyUnit.CurrentHealthPoints * WAVES_MODE_PERCENTAGE_HEALTH_DAMAGE);

            enemyUnit.TryTakeDamage(healthPoints, null);
            // The current scale multiplier is halved, so each further hit shrinks the enemy again;
            // the second argument of 0.5 is passed through as given.
            enemyUnit.SetScaleMultiplier(enemyUnit.scaleMultiplier * WAVES_MODE_PERCENTAGE_HEALTH_DAMAGE, WAVES_MODE_PERCENTAGE_HEALTH_DAMAGE);
        }

        // Loot spawns at the enemy's current position after either branch.
        lootManager.AddRandomCollectedLootObjectToLocation(enemyUnit.transform.position);
    }

    #endregion
}
