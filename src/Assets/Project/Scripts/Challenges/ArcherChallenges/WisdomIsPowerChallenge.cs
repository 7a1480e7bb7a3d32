/*
 * Sets up a wizard challenge run that adds two abilities, raises experience gain, changes talent
 * costs and ability limits, takes two enemy kinds out of the spawn lists, and swaps the common
 * experience talent for a stronger one. ApplyLoadoutSettings subscribes OnAbilityGained, so each
 * KnowledgeIsPowerAbility gained after that has its cost offset and its cooldown cut.
 * ApplyRunSettings then replaces the rare talent pool and removes the reward talent from the
 * legendary pool. The text lines from the base class get their percentage values filled in here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WisdomIsPowerChallenge : ChallengeData
{
    public override string ClassReference => "WizardClass";
    public override string IconReference => "KnowledgeIsPower";
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new MasterfulHatTalent();
    }

    public override int MasteryCompletionRequirement => 25;

    private const float KNOWLEDGE_IS_POWER_COOLDOWN_RATIO = 0.8f;

    private const float BONUS_EXPERIENCE_GAIN = 1.25f;

    protected override List<string> GetNeutralLines()
    {
        List<string> neutralLines = base.GetNeutralLines();
        // The first neutral line's placeholder receives 80 (100 × 0.8), and the list must hold at
        // least one line or the index fails.
        neutralLines[0] = string.Format(neutralLines[0], 100f * KNOWLEDGE_IS_POWER_COOLDOWN_RATIO);

        return neutralLines;
    }

    protected override List<string> GetPositiveLines()
    {
        List<string> positiveLines = base.GetPositiveLines();
        // The first positive line is filled with 125 (100 × 1.25).
        positiveLines[0] = string.Format(positiveLines[0], 100f * BONUS_EXPERIENCE_GAIN);

        return positiveLines;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> list = new List<Ability>();

            list.Add(new KnowledgeIsPowerAbility());
            list.Add(new FireballAbility());

            return list;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        runManager.OnAbilityGained.AddListener(OnAbilityGained);
        // The bonus is added to the existing ratio, so a starting ratio of 0 becomes 1.25.
        runManager.CharacterSheet.BaseExperienceBonusRatio += BONUS_EXPERIENCE_GAIN;
        runManager.CharacterSheet.CommonTalentCostIncrease = 1;
        runManager.CharacterSheet.RareTalentCostIncrease = 1;
        runManager.CharacterSheet.AbsoluteMinimumAbilityCost = 0;
        runManager.CharacterSheet.MaximumAbilityCount = 5;
        runManager.CharacterSheet.MinimumHeightForAbilityTalentOverride = 354f;

        // The entry is looked up only in UnlockableEnemies, so a Lorge entry that sits only in
        // LockedEnemies stays in place.
        EnemySpawn e2 = this.levelManager.UnlockableEnemies.FirstOrDefault(e => e.Enemy is Lorge);
        this.levelManager.UnlockableEnemies.Remove(e2);
        this.levelManager.LockedEnemies.Remove(e2);

        EnemySpawn e3 = this.levelManager.UnlockableEnemies.FirstOrDefault(e => e.Enemy is Tronk);
        this.levelManager.UnlockableEnemies.Remove(e3);
        this.levelManager.LockedEnemies.Remove(e3);

        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(ExperienceUpTalent));
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(SuperExperienceUpTalent), 4);
    }

    private void OnAbilityGained(Ability ability)
    {
        KnowledgeIsPowerAbility knowledgeIsPower = ability as KnowledgeIsPowerAbility;

        if (knowledgeIsPower == null)
            return;

        // Setting the reduction equal to the base cost offsets the whole base cost, which the
        // loadout's zero minimum ability cost allows.
        knowledgeIsPower.CostReduction = knowledgeIsPower.BaseCost;
        // The cut is taken from the cooldown at the moment of gain, so a 10-second cooldown adds
        // −8 to the flat modifier.
        knowledgeIsPower.FlatCooldownModifier -= knowledgeIsPower.Cooldown * KNOWLEDGE_IS_POWER_COOLDOWN_RATIO;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // The reward talent is taken out of the legendary pool, so it cannot be drawn during this
        // challenge's own run.
        this.runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));

        PlayerClassRunData runData = this.runManager.CharacterClass.RunData;
        // The whole rare pool is replaced, and any rare types set earlier are discarded.
        runData.RareTypes = new List<Type>()
        {
            typeof(EtherealKnowledgeTalent),
            typeof(ExpertKnowledgeTalent),
            typeof(AgileKnowledgeTalent),
            typeof(MysticKnowledgeTalent),
            typeof(CursedKnowledgeTalent),
            typeof(BurningKnowledgeTalent),
            typeof(BracingKnowledgeTalent)
        };
    }
}
