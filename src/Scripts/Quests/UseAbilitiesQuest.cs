/*
 * Counts each ability use reported by RunManager toward a target of 4, 8, 10 or 25 by night
 * bracket, scaled by completed quests and fixed when Initialise runs. base.Initialise must run
 * first because the bracket reads levelManager.
 */
using UnityEngine;

public class UseAbilitiesQuest : Quest
{
    int abilityUsesRequired;
    int abilitiesUsed;

    public override string QuestDescription => string.Format(base.QuestDescription, abilityUsesRequired);
    public override string QuestProgress => abilitiesUsed.ToString() + "/" + abilityUsesRequired.ToString();
    public override bool QuestRequirementFulfilled => abilitiesUsed >= abilityUsesRequired;
    public override float QuestProgressRatio => Mathf.Clamp01((float)abilitiesUsed / (float)abilityUsesRequired);

    public int GetLevelUpRequirement()
    {
        // Example: night 16 after four completed quests gives 25 * 1.2 = 30 uses.
        return Mathf.RoundToInt(GetBaseRequirement() * RequirementMultiplier);
    }

    int GetBaseRequirement()
    {
        int night = levelManager.CurrentNight;

        if (night <= 5)
        {
            return 4;
        }

        if (night <= 10)
        {
            return 8;
        }

        if (night <= 15)
        {
            return 10;
        }

        return 25;
    }

    public override void Initialise()
    {
        base.Initialise();

        abilityUsesRequired = GetLevelUpRequirement();
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }

    void OnAbilityUsed(Ability ability)
    {
        // Every use counts once, whichever ability fired.
        abilitiesUsed++;
    }
}
