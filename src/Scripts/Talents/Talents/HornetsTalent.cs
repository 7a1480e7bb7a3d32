/*
 * Listens for every helper the combat manager initialises. A helper whose name contains "Fly" may
 * be turned into a Hornet: its animator is swapped, it gets one extra pierce, it is shrunk, and
 * its bonus damage is raised by half its damage.
 */
using UnityEngine;

public class HornetsTalent : Talent
{
    /// <summary>
    /// Checked against Random.value in OnHelperInitialised, so roughly one in five flies qualify.
    /// </summary>
    private const float HORNET_CHANCE = 0.20f;
    private const int ADDITIONAL_HEALTH_POINTS = 5;
    private const float DAMAGE_RATIO = 0.50f;

    public override string ReferenceName { get { return "Hornets"; } }
    public override string Description
    {
        get
        {
            return "Your Flies have a " + (HORNET_CHANCE * 100f).ToString() + "% chance to become Hornets and have " + ADDITIONAL_HEALTH_POINTS.ToString() + " additional Health Points and deal " + (DAMAGE_RATIO * 100f).ToString() + "% additional damage";
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (HORNET_CHANCE * 100f), ADDITIONAL_HEALTH_POINTS, (DAMAGE_RATIO * 100f));
    }

    public override void Equip()
    {
        combatManager.OnHelperInitialised.AddListener(OnHelperInitialised);
    }

    private void OnHelperInitialised(Helper helper)
    {
        // The match is a plain substring test on the GameObject name, so any helper whose name
        // contains "Fly" passes, wherever the text appears.
        if (!helper.name.Contains("Fly")) { return; }

        // Random.value lies in [0, 1], and values above 0.20 exit. About 20% of flies continue.
        if (Random.value > HORNET_CHANCE) { return; }

        RuntimeAnimatorController animatorOverrideController = resourcesManager.GetAnimatorOverrideController("Hornet");

        helper.SetAnimationController(animatorOverrideController);

        helper.SetPiercing(helper.Piercing + 1);

        // The scale is based on the helper's current x scale, so a fly already at 1.0 ends at
        // 0.75.
        helper.SetSizeOverride(helper.transform.localScale.x * 0.75f);

        // A fly with 6 damage gains RoundToInt(0.5 × 6) = 3 bonus damage. Odd damage values land
        // on a .5 and are rounded by Unity's rule.
        helper.AdjustBonusDamage(Mathf.RoundToInt(DAMAGE_RATIO * helper.Damage));
    }
}
