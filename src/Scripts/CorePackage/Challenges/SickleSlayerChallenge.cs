/*
 * Defines an Alchemist challenge that borrows the Archer class's rare talents and common pool,
 * adds herb talents to that pool and raises critical chance by 10%, while enemies spawn faster.
 * Loadout setup swaps the talent pools and raises crit chance. Run setup shortens the spawn
 * interval and arms a hook that fires only on the first learned talent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SickleSlayerChallenge : ChallengeData
{
    public override string ClassReference { get { return "AlchemistClass"; } }
    public override string SkinReference { get { return typeof(TulipSkin).ToString(); } }
    public override string IconReference { get { return "Grindstone"; } }

    public override int MasteryCompletionRequirement { get { return 5; } }

    private const float ENEMY_SPAWN_RATE_INCREASE = 0.5f;

    private const float CRIT_CHANCE_INCREASE = 0.1f;

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();

        // The ratio 0.1 is shown as 10 in the rule text.
        lines[0] = string.Format(lines[0], CRIT_CHANCE_INCREASE * 100);

        return lines;
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();

        lines[0] = string.Format(lines[0], ENEMY_SPAWN_RATE_INCREASE * 100);

        return lines;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> added_abilities = new List<Ability>();
            added_abilities.Add(new PotionWaveAbility());
            return added_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        PlayerClass archer_class = PlayerClass.GetClassOfName("ArcherClass");
        runManager.CharacterClass.RunData.RareTypes = archer_class.BaseRareTalents;
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes = archer_class.PoolSizeByCommonTalent;

        // Dictionary Add throws if the borrowed pool already contains ForageTalent or
        // AlchemyTalent.
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(ForageTalent), 3);
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(AlchemyTalent), 1);

        runManager.CharacterSheet.CriticalStrikeChance += CRIT_CHANCE_INCREASE;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        // Cuts the base interval by half of the current interval, e.g. a current interval of 2
        // seconds lowers the base by 1 second.
        levelManager.BaseTimeBetweenEnemySpawns -= levelManager.TimeBetweenEnemySpawns * ENEMY_SPAWN_RATE_INCREASE;

        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // On the first learned talent, sets Mageleaf as the starting ability's second ingredient
        // and then stops listening.
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Mageleaf;

        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
}
