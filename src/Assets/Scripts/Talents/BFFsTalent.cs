/*
 * Rare talent that makes helpers grow stronger the longer they survive. Equip subscribes to every
 * attack the combat manager fires. Only attacks that are Helpers get their survival damage rate
 * and cap raised.
 */
using UnityEngine;

public class BFFsTalent : Talent
{
    private const int HELPER_DAMAGE_PER_INTERVAL = 1;
    private const int MAXIMUM_DAMAGE_ADDED = 3;
    private const float INTERVAL = 3;

    public override string ReferenceName
    {
        get
        {
            return "BFFs";
        }
    }

    public override string Description
    {
        get
        {
            return "Your helpers gain " + HELPER_DAMAGE_PER_INTERVAL + " Helper Damage every " + INTERVAL
                + " seconds they survive (up to a maximum of " + MAXIMUM_DAMAGE_ADDED + " Damage)";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string output = string.Format(base.GetLocalizedDescription(), HELPER_DAMAGE_PER_INTERVAL, INTERVAL, MAXIMUM_DAMAGE_ADDED);
        return output;
    }

    public override void Equip()
    {
        combatManager.OnAttackFired.AddListener(OnAttackFired);
    }

    private void OnAttackFired(Attack attack)
    {
        Helper helper = attack as Helper;
        // Non-helper attacks leave the handler with no change.
        if (helper == null)
            return;
        // The rate rises by 1/3 (about 0.333) per second survived, so one point of damage accrues
        // every 3 seconds. The cap rises by 3 on the same helper.
        helper.DamagePerRangeSecondSurvived += (1/INTERVAL);
        helper.MaximumDamagePerSecondSurvived += MAXIMUM_DAMAGE_ADDED;
    }
}
