/*
 * Sets up an archer challenge run in two stages. At loadout time it sets the character sheet's
 * collector proc chance multiplier to 2. At run start it sets a 0.35 rare enemy bonus chance and
 * replaces the run's rare, epic and ability pools with fixed lists of collector, trap and ray
 * types. The description lines fill their placeholders from the same constants, so the shown text
 * matches the applied values.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ArmsRaceChallenge : ChallengeData {
    private const float RARE_ENEMY_BONUS_CHANCE = 0.35f;
    private const float COLLECTOR_TALENT_MULTIPLIER = 2f;

    public override string ClassReference => nameof(ArcherClass);
    public override string IconReference => "DuplicationHack";
    public override string SkinReference => typeof(BigBrainSkin).ToString();

    public override int MasteryCompletionRequirement => 20;

    protected override List<string> GetNegativeLines() {
        List<string> texts = base.GetNegativeLines();
        // The chance is shown as a percentage, so 0.35 fills the first placeholder as 35.
        texts[0] = string.Format(texts[0], RARE_ENEMY_BONUS_CHANCE * 100);
        return texts;
    }

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        texts[0] = string.Format(texts[0], COLLECTOR_TALENT_MULTIPLIER);
        return texts;
    }

    public override List<Ability> AddedAbilities => new() { new MinesAbility() };

    public override void ApplyLoadoutSettings() {
        base.ApplyLoadoutSettings();

        runManager.CharacterSheet.CollectorProcChanceMultiplier = COLLECTOR_TALENT_MULTIPLIER;
    }

    public override void ApplyRunSettings() {
        base.ApplyRunSettings();
        
        levelManager.RareEnemyBonusChance = RARE_ENEMY_BONUS_CHANCE;
        // Each pool is assigned a new list rather than added to, so whatever types the class held
        // in these pools before are dropped for this run.
        runManager.CharacterClass.RunData.RareTypes = new() {
            typeof(ButtermintCollectorTalent), typeof(CloverCollectorTalent), typeof(PotionCollectorTalent),
            typeof(EnergyCollectorTalent), typeof(GumballCollectorTalent), typeof(ScavengeTalent)
        };

        runManager.CharacterClass.RunData.EpicTypes = new() {
            typeof(TheOneRingTalent), typeof(RerollTalent), typeof(VortechGeneratorTalent), typeof(MysteryEggTalent),
            typeof(GrindstoneTalent), typeof(EpicCollectorTalent)
        };

        runManager.CharacterClass.RunData.AbilityTypes = new() {
            typeof(FrostTrapAbility), typeof(SpikeTrapAbility), typeof(VortechTrapAbility),
            typeof(FaultyShrinkRayAbility), typeof(VortechMorphRayAbility)
        };
    }
}
