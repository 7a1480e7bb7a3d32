/*
 * Sets up a wizard challenge that trades range for cooldowns. The ability cooldown ratio drops by
 * 0.5, base range and projectile speed are halved, the attack-speed common talent is dropped, and
 * the epic pool is replaced with eight types. Both description lines show their constant as a
 * percentage, so 0.5 is shown as 50.
 */
using System.Collections.Generic;
using UnityEngine;

public class SageChallenge : ChallengeData
{
    private const float COOLDOWN_REDUCTION_INCREASE = 0.5f;
    private const float RANGE_REDUCTION = 0.5f;

    public override string ClassReference => "WizardClass";

    public override string IconReference => "CooldownReduction";

    public override string SkinReference => typeof(SageSkin).ToString();

    public override int MasteryCompletionRequirement => 15;

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();
        lines[0] = string.Format(lines[0], (RANGE_REDUCTION * 100));
        return lines;
    }

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();
        lines[0] = string.Format(lines[0], (COOLDOWN_REDUCTION_INCREASE * 100));
        return lines;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new FireballAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // The reduction is subtracted, so a ratio of 1 becomes 0.5.
        runManager.CharacterSheet.AbilityCooldownRatio -= COOLDOWN_REDUCTION_INCREASE;
        // Range and projectile speed share RANGE_REDUCTION, so a base range of 10 becomes 5.
        runManager.CharacterSheet.BaseRange *= RANGE_REDUCTION;
        runManager.CharacterSheet.ProjectileSpeed *= RANGE_REDUCTION;
        // Removing the key drops this talent from the common pool. If the key is absent, nothing
        // changes.
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(AttackSpeedUpTalent));

        // This pool change happens in loadout settings, while the other challenges make theirs in
        // run settings.
        runManager.CharacterClass.RunData.EpicTypes = new List<System.Type>()
        {
            typeof(TheOneRingTalent),
            typeof(SuperEffectiveTalent),
            typeof(VisionUpTalent),
            typeof(RerollTalent),
            typeof(EvocationTalent),
            typeof(FullHouseTalent),
            typeof(GlacialOrbsTalent),
            typeof(ScholarTalent)
        };

        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));
    }
}
