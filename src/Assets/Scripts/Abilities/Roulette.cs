/*
 * Rolls a ball that pierces every enemy and gets stronger and larger each time the ability is
 * used. OnUsed increments addedDamage. That raises BaseDamage by one and, through GetSize, the
 * scale given to later balls. FireProjectile takes the bullet the base class builds, clears its
 * tags, turns on maximum piercing and applies the size override.
 */
using System.Collections.Generic;
using UnityEngine;
using static InputManager;

#region

#endregion

public class RouletteAbility : ProjectileAbility
{
    #region Prefab

    private const string BALL_PREFAB_REFERENCE = "RouletteBall";

    #endregion

    #region Strings

    public override float ProjectileRange => 6.5f;

    public override string ReferenceName => "Roulette";

    public override string Description =>
        "Roll a roulette ball that passes through all enemies dealing " + Damage.ToString() +
        " damage (increased by " + DAMAGE_TO_ADD_PER_USE + " every time this Ability is used this run)";

    protected override string GetLocalizedDescription()
    {
        // Placeholder 0 receives the current Damage and placeholder 1 the per-use increment.
        return string.Format(base.GetLocalizedDescription(), Damage, DAMAGE_TO_ADD_PER_USE);
    }

    #endregion

    #region Enumerations

    public override int BaseCost => 5;

    public override float BaseCooldown => 20;

    public override float ProjectileSpeed => 7;

    public override bool RotateToDirection => false;

    public override GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(BALL_PREFAB_REFERENCE);

    #endregion

    #region Damage

    private const int MAXIMUM_DAMAGE_FOR_SIZE = 50;
    private const int DAMAGE_TO_ADD_PER_USE = 1;
    private int addedDamage;

    #endregion

    #region Size

    private const float MINIMUM_SIZE = 0.1f;
    private const float MAXIMUM_SIZE = 0.75f;

    private float GetSize()
    {
        // Size grows linearly from 0.1 with no uses to 0.75 at 50 added damage. For example,
        // addedDamage 25 gives t = 0.5 and a size of 0.1 + 0.5 × 0.65 = 0.425. Mathf.Lerp clamps t
        // to the 0–1 range, so from 50 uses onward the size stays at 0.75.
        return Mathf.Lerp(MINIMUM_SIZE, MAXIMUM_SIZE, addedDamage / (float) MAXIMUM_DAMAGE_FOR_SIZE);
    }

    #endregion

    #region StatusEffects

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> result = new List<StatusEffect>();

        result.Add(new ConfusedStatusEffect());

        return result;
    }

    #endregion

    #region Library

    /// <summary>
    /// Equals 1 before the first use, 2 after one use, and so on.
    /// </summary>
    public override int BaseDamage => 1 + addedDamage;

    #endregion


    #region FireProjectile

    protected override void OnUsed(Direction direction)
    {
        base.OnUsed(direction);

        // The counter rises only after base.OnUsed returns, so anything that base call reads from
        // Damage or GetSize during this use still sees the previous value.
        addedDamage++;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        var bullet = base.FireProjectile(direction);

        // The base class may produce no bullet; in that case there is nothing to configure and
        // null is passed on.
        if (bullet == null) return null;

        bullet.SetColliderStretchSetting(ColliderStretchSetting.General);
        // Removes whatever tags the base class assigned to this bullet.
        bullet.Tags.Clear();
        bullet.EnableMaxPiercing();
        bullet.SetSizeOverride(GetSize());

        return bullet;
    }

    #endregion
}
