/*
 * Reuses the magic-missile burst with dice. The die count is one plus a share of Luck, capped at
 * 50, and ignores ability power. Each die rolls its damage at random between a minimum and a
 * maximum that scale with ability power. The base class's timed spacing, random lanes and cast
 * lockout are unchanged.
 */
using UnityEngine;

public class RollTheBonesAbility : MagicMissilesAbility
{
    public override string ReferenceName => "Roll the Bones";

    public override string Description => "Roll " + MissilesToFire.ToString() + " " + StringUtility.FormatTextToCalculation("1 + " + (LUCK_TO_MISSILE_RATIO * 100).ToString() + "% Luck") + " Dice into random lanes each dealing " + minimumDamage.ToString() + "-" + maximumDamage.ToString() + " damage\n\n(Maximum: " + MAXIMUM_MISSILES_PER_CAST.ToString() + " Dice)";

    protected override string GetLocalizedDescription()
    {
        return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-RollTheBones-Description"), MissilesToFire, (LUCK_TO_MISSILE_RATIO * 100), minimumDamage, maximumDamage, MAXIMUM_MISSILES_PER_CAST);
    }

    protected override string missilePrefabReference => "Dice";
    protected override int baseMissilesToFire
    {
        get
        {
            if (runManager == null)
            {
                return BASE_MISSILES_TO_FIRE;
            }
            // Example: Luck 0.3 gives 1 + round(100*0.3*0.1) = 4 dice.
            return BASE_MISSILES_TO_FIRE + Mathf.RoundToInt(100 * runManager.CharacterSheet.Luck * LUCK_TO_MISSILE_RATIO);
        }
    }
    public override int MissilesToFire
    {
        get
        {
            // This override drops the base class's ability-power scaling, and only the cap of 50
            // still applies.
            return Mathf.Min(MAXIMUM_MISSILES_PER_CAST, baseMissilesToFire);
        }
    }
    private int minimumDamage
    {
        get
        {
            if(runManager == null)
            {
                return MINIMUM_DAMAGE;
            }
            // At a 2x multiplier the range becomes 2 to 12.
            return Mathf.RoundToInt(MINIMUM_DAMAGE * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }
    private int maximumDamage
    {
        get
        {
            if(runManager == null)
            {
                return MAXIMUM_DAMAGE;
            }
            return Mathf.RoundToInt(MAXIMUM_DAMAGE * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }
    public override float BaseCooldown => 10f;
    public override bool IsOriginalMagicMissiles => false;

    private const int BASE_MISSILES_TO_FIRE = 1;

    private const float LUCK_TO_MISSILE_RATIO = 10f / 100f;

    private const int MINIMUM_DAMAGE = 1;
    private const int MAXIMUM_DAMAGE = 6;

    public override float ProjectileBobOffset => 0;
    public override float ProjectileBobSpeed => 0;
    public override bool RotateToDirection => false;
    /// <summary>
    /// The integer Random.Range excludes its upper bound, hence the +1. Each read of Damage rolls
    /// again, so two reads can differ.
    /// </summary>
    public override int Damage => Random.Range(minimumDamage, maximumDamage + 1);
}
