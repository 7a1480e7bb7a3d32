/*
 * Fires ice missiles through the magic-missiles base and adds a Frostbite listener to each bullet.
 * The missile count is the base 4 plus one per 10 points of the player's maximum magic points. The
 * localized description comes from its own key instead of the base text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IciclesAbility : MagicMissilesAbility
{
    private const int MP_REQUIREMENT = 10;

    public override string ReferenceName { get { return "Ice Missiles"; } }
    public override string Description { get { return "Fire " + MissilesToFire.ToString() + " Ice Missiles into random lanes each dealing " + Damage.ToString() + " damage and applying " + StatusEffectsToDisplay()[0].Name + "\n\n(Creates an additional Missile for every " + MP_REQUIREMENT.ToString() + " Maximum Magic Points you have)"; } }
    protected override string GetLocalizedDescription()
    {
        // Format slots in order: missile count, damage, status name, MP per extra missile.
        return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Icicles-Description"), MissilesToFire, Damage, StatusEffectsToDisplay()[0].Name, MP_REQUIREMENT);
    }
    protected override string missilePrefabReference { get { return "IceMissile"; } }
    protected override int baseMissilesToFire { get { return 4; } }
    public override bool IsOriginalMagicMissiles { get { return false; } }
    public override int MissilesToFire
    {
        get
        {
            int canonicalAmount = baseMissilesToFire;
            if (runManager == null) { return canonicalAmount; }

            // Example: 35 maximum MP gives floor(35 / 10) = 3 extra, so 7 missiles. The float
            // division is what makes the floor needed.
            int additionalAmmount = Mathf.FloorToInt(playerUnit.MaxResourcePoints / ((float)MP_REQUIREMENT));

            return canonicalAmount + additionalAmmount;
        }
    }
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> ret = new List<StatusEffect>();
        ret.Add(new FrostbiteStatusEffect());
        return ret;
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null) { return null; }
        // The listener runs each time this missile damages a unit and applies Frostbite to
        // enemies.
        bullet.OnUnitDamaged.AddListener(OnUnitDamaged);
        return bullet;
    }

    private void OnUnitDamaged(Attack attack, Unit unit)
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
