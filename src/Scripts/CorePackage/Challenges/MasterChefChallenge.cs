/*
 * Defines an Alchemist challenge that narrows the common talent pool to three herb-related talents
 * and grants 25% more experience, while enemies gain 25% more health. Loadout setup replaces the
 * pool and raises the experience ratio. Run setup raises enemy health and arms a hook that fires
 * only on the first learned talent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MasterChefChallenge : ChallengeData
{
    public override string ClassReference { get { return "AlchemistClass"; } }
    public override string SkinReference { get { return typeof(ChefSkin).ToString(); } }
    public override string IconReference { get { return "Alchemy"; } }

    public override int MasteryCompletionRequirement { get { return 10; } }

    private const float BONUS_EXPERIENCE = 0.25f;
    private const float BONUS_ENEMY_HEALTH_POINTS = 0.25f;

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();

        // Ratios are shown as percentages, so 0.25 appears as 25.
        lines[0] = string.Format(lines[0], BONUS_EXPERIENCE * 100);

        return lines;
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();

        lines[0] = string.Format(lines[0], BONUS_ENEMY_HEALTH_POINTS * 100);

        return lines;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> added_abilities = new List<Ability>();
            added_abilities.Add(new PotionLanceAbility());
            return added_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        PlayerClassRunData run_data = runManager.CharacterClass.RunData;
        Dictionary<System.Type, int> pool_size_by_common_types = new Dictionary<System.Type, int>();
        pool_size_by_common_types.Add(typeof(ForageTalent), 3);
        pool_size_by_common_types.Add(typeof(CultivateTalent), 3);
        pool_size_by_common_types.Add(typeof(AlchemyTalent), 1);
        // Replaces the whole common pool dictionary with Forage and Cultivate at size 3 each and
        // Alchemy at size 1.
        run_data.PoolSizeByCommonTypes = pool_size_by_common_types;

        runManager.CharacterSheet.BaseExperienceBonusRatio += BONUS_EXPERIENCE;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.CurrentEnemyBonusHealthRatio += BONUS_ENEMY_HEALTH_POINTS;

        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // On the first talent learned, sets the starting ability's second ingredient to Cinderoot
        // and then unsubscribes; Abilities must hold an entry at index 0.
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Cinderoot;

        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
}
