/*
 * Counts player level-ups announced by RunManager, needing 2, 3, 4 or 5 depending on whether the
 * current night is at most 5, at most 10, at most 15, or later. Initialise multiplies that target
 * by RequirementMultiplier and rounds it once.
 */
using UnityEngine;

public class LevelUpQuest : Quest
{
    int levelUpsRequired;
    int levelUpsAchieved;

    public override string QuestDescription => string.Format(base.QuestDescription, levelUpsRequired);
    public override string QuestProgress => levelUpsAchieved.ToString() + "/" + levelUpsRequired.ToString();
    public override bool QuestRequirementFulfilled => levelUpsAchieved >= levelUpsRequired;
    public override float QuestProgressRatio => Mathf.Clamp01((float)levelUpsAchieved / (float)levelUpsRequired);

    public int GetLevelUpRequirement()
    {
        // Small bases make the rounding matter: night 3 after ten completed quests gives 2 * 1.5 =
        // 3.
        return Mathf.RoundToInt(GetBaseRequirement() * RequirementMultiplier);
    }

    int GetBaseRequirement()
    {
        int night = levelManager.CurrentNight;

        if (night <= 5)
        {
            return 2;
        }

        if (night <= 10)
        {
            return 3;
        }

        if (night <= 15)
        {
            return 4;
        }

        return 5;
    }

    public override void Initialise()
    {
        base.Initialise();

        levelUpsRequired = GetLevelUpRequirement();
        runManager.OnPlayerLevelUp.AddListener(OnLevelUp);

    }

    void OnLevelUp()
    {
        levelUpsAchieved++;
    }

}
