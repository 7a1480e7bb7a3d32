/*
 * Tracks critical hits by listening to CombatManager damage events and counting only those flagged
 * critical, against a target fixed when Initialise runs. The target is 100 up to night 15 and 300
 * after that, times RequirementMultiplier, so a late night with two quests already complete needs
 * 330.
 */
using UnityEngine;

public class CriticallyStrikeQuest : Quest
{
    int criticalStrikesRequired;
    int criticalStrikeCount;

    public override string QuestDescription => string.Format(base.QuestDescription, criticalStrikesRequired);
    public override string QuestProgress => criticalStrikeCount.ToString() + "/" + criticalStrikesRequired.ToString();
    public override bool QuestRequirementFulfilled => criticalStrikeCount >= criticalStrikesRequired;
    /// <summary>
    /// Clamping keeps the bar full once the count passes the target.
    /// </summary>
    public override float QuestProgressRatio => Mathf.Clamp01((float)criticalStrikeCount / (float)criticalStrikesRequired);

    public int GetCriticalStrikeRequirement()
    {
        return Mathf.RoundToInt(GetBaseRequirement() * RequirementMultiplier);
    }

    int GetBaseRequirement()
    {
        int night = levelManager.CurrentNight;

        if (night <= 15)
        {
            return 100;
        }

        return 300;
    }

    public override void Initialise()
    {
        base.Initialise();

        criticalStrikesRequired = GetCriticalStrikeRequirement();
        combatManager.OnDamageDealtAtLocation.AddListener(OnDamageDealtAtLocation);
    }

    void OnDamageDealtAtLocation(int damage, Vector2 location, bool critically_struck)
    {
        if (!critically_struck)
        {
            return;
        }

        criticalStrikeCount++;
    }
}
