/*
 * Defines an Alchemist challenge that trades health for sustain. Every ability use costs the
 * player 5 damage, while the run gains lifesteal as a primary stat and a stronger super-lifesteal
 * talent. Loadout setup hooks the ability-used event. Run setup adjusts stats and the talent pool
 * and arms a listener that fires once, on the first learned talent.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcidicChallenge : ChallengeData
{
    private const float INCREASED_SUPER_LIFESTEAL_POWER = 0.02f;
    private const int DAMAGE_TO_TAKE = 5;

    public override string ClassReference { get { return "AlchemistClass"; } }
    public override string IconReference { get { return "UnnaturalGrowth"; } }

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new RegenerateTalent();
    }

    public override int MasteryCompletionRequirement { get { return 20; } }

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();

        // Fills the first negative rule line's placeholder with the damage amount, so the
        // localized entry NegDesc0 must exist.
        lines[0] = string.Format(lines[0], DAMAGE_TO_TAKE);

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

        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }

    private void OnAbilityUsed(Ability ability)
    {
        runManager.PlayerInstance.TryTakeDamage(DAMAGE_TO_TAKE, null);
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        runManager.CharacterClass.AddPrimaryStat(CombatStat.Lifesteal);
        // Dictionary Add throws if the run data already holds a pool size for this talent type.
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(SuperLifestealUpTalent), 1);
        runManager.CharacterSheet.SuperLifestealUpBonusLifesteal += INCREASED_SUPER_LIFESTEAL_POWER;


        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // On the first talent learned, switches the starting ability's second ingredient to
        // Mageleaf, then unsubscribes so later talents leave it alone; Abilities must hold an
        // entry at index 0.
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Mageleaf;
        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
}
