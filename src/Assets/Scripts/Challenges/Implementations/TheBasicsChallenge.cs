/*
 * Sets up an archer challenge in two stages. Run setup makes damage-up the default talent. Loadout
 * setup narrows the rare and epic pools to fixed lists and removes two legendary talents. It also
 * adds 0.3 to the base experience bonus ratio and lowers the ability talent probability modifier
 * by 10. The description shows the experience boost as a percentage.
 */
using System.Collections.Generic;

public class TheBasicsChallenge : ChallengeData {
    private const float EXPERIENCE_INCREASE = 0.3f;

    public override string ClassReference => nameof(ArcherClass);
    public override string IconReference => "DamageUp";
    public override string SkinReference => typeof(JustEdSkin).ToString();

    public override int MasteryCompletionRequirement => 5;

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        // 0.3 becomes 30 for the placeholder.
        float ratio = EXPERIENCE_INCREASE * 100;
        texts[0] = string.Format(texts[0], ratio);
        return texts;
    }

    public override void ApplyRunSettings() {
        base.ApplyRunSettings();
        talentManager.DefaultTalentTypeOverride = typeof(DamageUpTalent);
    }

    public override void ApplyLoadoutSettings() {
        base.ApplyLoadoutSettings();

        PlayerClassRunData runData = runManager.CharacterClass.RunData;
        runData.RareTypes = new() {
            typeof(GumballCollectorTalent), typeof(SparkQuiverTalent), typeof(BlastPowderTalent),
            typeof(BrutalBountyTalent), typeof(SanguineBountyTalent), typeof(SpectralQuiverTalent),
            typeof(CloverCollectorTalent), typeof(SavageBountyTalent)
        };

        runData.EpicTypes = new() {
            typeof(TheOneRingTalent), typeof(ThirdHitTalent), typeof(HoleInOneTalent), typeof(RerollTalent),
            typeof(GrindstoneTalent), typeof(PerfectionistTalent), typeof(DuplicationHackTalent),
            typeof(BountifulBountyTalent)
        };

        // Only these two entries are removed and the rest of the legendary pool stays, unlike the
        // rare and epic pools, which are replaced outright.
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(ArcReactorTalent));
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MassacreTalent));
        runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_INCREASE;
        runManager.CharacterSheet.AbilityTalentProbabilityModifier -= 10;
    }
}
