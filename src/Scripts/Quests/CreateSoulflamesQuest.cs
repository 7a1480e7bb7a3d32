/*
 * Counts attacks tagged "Soulflame" toward a target that is set once in Initialise: 25 up to night
 * 15 and 80 after that, scaled by RequirementMultiplier and rounded. Initialise must run before
 * any progress member is read, because it fetches the managers, fixes the target and subscribes
 * OnAttackFired.
 */
using UnityEngine;

public class CreateSoulflamesQuest : Quest
{
    int soulflamesRequired;
    int soulflameCount;

    public override string QuestDescription => string.Format(base.QuestDescription, soulflamesRequired);
    public override string QuestProgress => soulflameCount.ToString() + "/" + soulflamesRequired.ToString();
    public override bool QuestRequirementFulfilled => soulflameCount >= soulflamesRequired;
    public override float QuestProgressRatio => Mathf.Clamp01((float)soulflameCount / (float)soulflamesRequired);

    public int GetSoulflameRequirement()
    {
        return Mathf.RoundToInt(GetBaseRequirement() * RequirementMultiplier);
    }

    int GetBaseRequirement()
    {
        int night = levelManager.CurrentNight;

        if (night <= 15)
        {
            return 25;
        }

        return 80;
    }

    public override void Initialise()
    {
        base.Initialise();

        soulflamesRequired = GetSoulflameRequirement();
        combatManager.OnAttackFired.AddListener(OnAttackFired);
    }

    void OnAttackFired(Attack attack)
    {
        // Untagged attacks are ignored, and each tagged attack adds exactly one, whatever its
        // damage.
        if (!attack.Tags.Contains("Soulflame"))
        {
            return;
        }

        soulflameCount++;
    }
}
