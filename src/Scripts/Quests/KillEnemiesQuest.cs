/*
 * Counts enemy kills reported by LevelManager against a target set in Initialise from the current
 * night, scaled by completed quests. The base is 20, 75, 175 or 400, with cutoffs at nights 5, 10
 * and 15.
 */
using UnityEngine;

public class KillEnemiesQuest : Quest
{
    int killRequirement;
    int killsAchieved;

    public override string QuestDescription => string.Format(base.QuestDescription, killRequirement);
    public override string QuestProgress => killsAchieved.ToString() + "/" + killRequirement.ToString();
    public override bool QuestRequirementFulfilled => killsAchieved >= killRequirement;
    public override float QuestProgressRatio => Mathf.Clamp01((float)killsAchieved / (float)killRequirement);

    public int GetEnemyKillRequirement()
    {
        int killRequirement = Mathf.RoundToInt(GetBaseRequirement() * RequirementMultiplier);

        if (runManager.GameMode == GameMode.Waves)
        {
            // Waves mode takes a third using integer division, which drops the remainder: 75
            // scaled by 1.2 after four quests is 90, which gives 30, and 20 gives 6.
            return killRequirement / 3;
        }

        return killRequirement;
    }

    int GetBaseRequirement()
    {
        int night = levelManager.CurrentNight;

        if (night <= 5)
        {
            return 20;
        }

        if (night <= 10)
        {
            return 75;
        }

        if (night <= 15)
        {
            return 175;
        }

        return 400;
    }

    public override void Initialise()
    {
        base.Initialise();

        killRequirement = GetEnemyKillRequirement();
        levelManager.OnEnemyKilled.AddListener(OnEenmyKilled);
    }

    void OnEenmyKilled(Unit unit)
    {
        killsAchieved++;
    }
}
