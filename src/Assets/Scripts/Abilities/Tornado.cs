/*
 * Conjures a slow cyclone that pierces every enemy and makes each non-Spectral enemy it hits stick
 * to it. enemiesHitByAttack records, for each cyclone, the distinct enemies it caught.
 * FireProjectile creates the entry, OnUnitHit fills it, and OnAttackDestroyed removes it; with
 * upgrade A, OnAttackDestroyed also shocks the survivors. Upgrade A halves the range, and upgrade
 * B adds 2 damage and 1 range unless A is also owned.
 */
using System.Collections.Generic;
using UnityEngine;
using static InputManager;

#region

#endregion

public class TornadoAbility : ProjectileAbility
{
    #region StatusEffect

    /// <summary>
    /// A single shared instance, used only to supply the Shocked name to the upgrade A description.
    /// </summary>
    private static ShockedStatusEffect ShockedStatusEffectTemplate = new ShockedStatusEffect();

    #endregion

    #region Tornado

    private const int RELENTLESS_WINDS_DAMAGE_INCREASE = 2;
    private const float RELENTLESS_WINDS_RANGE_INCREASE = 1f;

    /// <summary>
    /// Maps each live cyclone to the enemies it has hit so far; each entry exists from firing until
    /// the cyclone is destroyed.
    /// </summary>
    private Dictionary<Attack, List<EnemyUnit>> enemiesHitByAttack = new Dictionary<Attack, List<EnemyUnit>>();

    #endregion

    #region Strings

    public override string ReferenceName => "Cyclone";

    private const int BASIC_DAMAGE = 4;
    private const float BASIC_RANGE = 4f;
    private const float BLACK_STORM_RANGE_MULTIPLIER = 0.5f;

    public override string Description
    {
        get
        {
            int damage = BASIC_DAMAGE;

            // Outside the InGame state the description shows the base value 4 rather than Damage.
            if (gameFlowManager.CurrentGameState == GameState.InGame)
            {
                damage = Damage;
            }

            string text = "Conjure a cyclone in target direction dealing " + damage.ToString() +
                          " and dragging back all enemies hit";

            // The upgrade lines are added only in game, where the character sheet is consulted.
            if (gameFlowManager.IsInGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    text += "\n\n<b>[" + UpgradeAName + "]</b> applies " +
                            UpgradeAStatusEffectsToDisplay()[0].Name + " after fizzling out";
                }

                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    text += "\n\n<b>[" + UpgradeBName + "]</b> +" + RELENTLESS_WINDS_DAMAGE_INCREASE.ToString() +
                            " damage, +" + RELENTLESS_WINDS_RANGE_INCREASE.ToString() + " range";
                }
            }

            return text;
        }
    }

    protected override string GetLocalizedDescription()
    {
        int damage = BASIC_DAMAGE;

        if (gameFlowManager.CurrentGameState == GameState.InGame)
        {
            damage = Damage;
        }

        return string.Format(base.GetLocalizedDescription(), damage);
    }

    protected override string GetUpgradeAShortDescription()
    {
        return string.Format(base.GetUpgradeAShortDescription(), UpgradeAStatusEffectsToDisplay()[0].Name);
    }

    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(base.GetUpgradeBShortDescription(), RELENTLESS_WINDS_DAMAGE_INCREASE, RELENTLESS_WINDS_RANGE_INCREASE);
    }
    
    public override string UpgradeADescription =>
        string.Format(base.UpgradeADescription, ShockedStatusEffectTemplate.Name);

    public override string UpgradeBDescription =>
        string.Format(base.UpgradeBDescription, RELENTLESS_WINDS_DAMAGE_INCREASE, RELENTLESS_WINDS_RANGE_INCREASE);

    #endregion

    public override int BaseCost => 10;

    public override float BaseCooldown => 8;

    public override int BaseDamage
    {
        get
        {
            // Returns 4, or 6 in game when upgrade B is owned.
            if (!gameFlowManager.IsInGame)
                return BASIC_DAMAGE;

            if (!runManager.CharacterSheet.HasAbilityUpgradeB)
                return BASIC_DAMAGE;

            return BASIC_DAMAGE + RELENTLESS_WINDS_DAMAGE_INCREASE;
        }
    }

    public override float ProjectileRange
    {
        get
        {
            // Upgrade A is checked first, so with both upgrades the range is 4 × 0.5 = 2 and B's
            // bonus is not applied. B alone gives 5, and neither upgrade gives 4.
            if (runManager.CharacterSheet.HasAbilityUpgradeA)
                return BASIC_RANGE * BLACK_STORM_RANGE_MULTIPLIER;

            if (!runManager.CharacterSheet.HasAbilityUpgradeB)
                return BASIC_RANGE;

            return BASIC_RANGE + RELENTLESS_WINDS_RANGE_INCREASE;
        }
    }

    public override bool RotateToDirection => false;

    private const string TORNADO_PREFAB_REFERENCE = "Tornado";

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(TORNADO_PREFAB_REFERENCE);

    public override float ProjectileSpeed => 2f;

    #region Library

    protected override List<StatusEffect> GetUpgradeAStatusEffectsToDisplay()
    {
        List<StatusEffect> result = new List<StatusEffect>();

        result.Add(new ShockedStatusEffect());

        return result;
    }
    
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        // Starts from the base class list and appends Shocked only in game when upgrade A is
        // owned.
        List<StatusEffect> result = base.GetStatusEffectsToDisplay();

        if (gameFlowManager.IsInGame)
        {
            if (runManager.CharacterSheet.HasAbilityUpgradeA)
            {
                result.Add(new ShockedStatusEffect());
            }
        }

        return result;
    }
    #endregion

    #region FireProjectile

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;

        bullet.OnUnitDamaged.AddListener(OnUnitHit);

        bullet.EnableMaxPiercing();
        // Destruction is needed to clear this cyclone's entry and, with upgrade A, to apply
        // Shocked.
        bullet.OnAttackDestroyed.AddListener(OnAttackDestroyed);

        // The entry is keyed by this bullet and must exist before OnUnitHit indexes it.
        enemiesHitByAttack.Add(bullet, new List<EnemyUnit>());

        return bullet;
    }

    private void OnAttackDestroyed(Attack attack)
    {
        // The entry is removed whether or not upgrade A is owned, so finished cyclones are not
        // kept in the map.
        List<EnemyUnit> data = enemiesHitByAttack[attack];
        enemiesHitByAttack.Remove(attack);

        if (!runManager.CharacterSheet.HasAbilityUpgradeA) return;

        for (int i = 0; i < data.Count; i++)
        {
            EnemyUnit enemyUnit = data[i];

            // Enemies that have since been destroyed or have died are skipped; only survivors are
            // shocked.
            if (enemyUnit == null) continue;
            if (enemyUnit.Dead) continue;
            
            enemyUnit.TryAddStatusEffect(new ShockedStatusEffect());
        }
    }

    public void OnUnitHit(Attack attack, Unit unit)
    {
        EnemyUnit enemyUnit = unit as EnemyUnit;

        // Spectral elites also take the else branch, so they are neither stuck to the cyclone nor
        // recorded.
        if (enemyUnit != null && enemyUnit.EliteTrait != EliteTraitType.Spectral)
        {
            ((EnemyUnit) unit).SetStickyTargetAttack(attack);

            // The Contains check keeps each enemy in the list once, even when the piercing cyclone
            // hits it repeatedly.
            if (!enemiesHitByAttack[attack].Contains(enemyUnit))
            {
                enemiesHitByAttack[attack].Add(enemyUnit);
            }
        }
        else
        {
            Debug.LogError("Trying to stick a non-enemy?");
        }
    }

    #endregion
}
