/*
 * Sums the damage from every CombatManager damage event, critical or not, against a target chosen
 * by night: 100 through night 5, 400 through night 10, 1000 through night 15, then 5000.
 * Initialise fixes the scaled target once and subscribes the listener, so completing more quests
 * later does not change it.
 */
using UnityEngine;

public class DealDamageQuest : Quest
{
    int damageRequired;
    int damageDealt;

    public override string QuestDescription => string.Format(base.QuestDescription, damageRequired);
    public override string QuestProgress => damageDealt.ToString() + "/" + damageRequired.ToString();
    public override bool QuestRequirementFulfilled => damageDealt >= damageRequired;
    public override float QuestProgressRatio => Mathf.Clamp01((float)damageDealt / (float)damageRequired);

    public int GetLevelUpRequirement()
    {
        // Example: night 12 with one quest complete gives 1000 * 1.05 = 1050.
        return Mathf.RoundToInt(GetBaseRequirement() * RequirementMultiplier);
    }

    int GetBaseRequirement()
    {
        int night = levelManager.CurrentNight;

        if (night <= 5)
        {
            return 100;
        }

        if (night <= 10)
        {
            return 400;
        }

        if (night <= 15)
        {
            return 1000;
        }

        return 5000;
    }

    public override void Initialise()
    {
        base.Initialise();

        damageRequired = GetLevelUpRequirement();
        combatManager.OnDamageDealtAtLocation.AddListener(OnDamageDealtAtLocation);
    }

    void OnDamageDealtAtLocation(int damage, Vector2 location, bool critically_struck)
    {
        damageDealt += damage;
    }
}
