/*
 * Defines a thrown-hammer talent whose damage scales with the character's knockback power rather
 * than with attack damage or ability power.
 */
using UnityEngine;

public class HammersTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Hammers!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Hammer in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation(KNOCKBACK_RATIO.ToString() + " x Knockback Distance", true, false) + " damage"; }
    }

    private const int KNOCKBACK_RATIO = 25;

    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }
    protected override string projectilePrefabReference
    {
        get { return "Hammer"; }
    }

    protected override string GetLocalizedDescription()
    {
        // Template placeholders are filled with interval, damage and the knockback ratio, in that
        // order.
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, KNOCKBACK_RATIO);
    }

    protected override int damage
    {
        get
        {
            if (runManager == null) return Mathf.RoundToInt(5f);
            // E.g. knockback power 1.2 gives 25 × 1.2 = 30; with no run manager a flat 5 is
            // returned.
            return Mathf.RoundToInt(KNOCKBACK_RATIO * runManager.CharacterSheet.KnockbackPower);
        }
    }
}
