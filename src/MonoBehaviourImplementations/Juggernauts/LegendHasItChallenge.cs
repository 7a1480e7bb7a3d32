/*
 * Sets up a warrior challenge that rewards OmnipotenceTalent and floods the run with legendary
 * talents. ApplyLoadoutSettings adds 10 to the legendary probability modifier and sets the minimum
 * height override to 0. It also replaces the class's legendary pool with a fixed list of types.
 * ApplyRunSettings halves the enemy spawn interval.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Rendering;

public class LegendHasItChallenge : ChallengeData
{
    private const float LEGENDARY_TALENT_INCREASE = 10f;
    
    public override string ClassReference => "WarriorClass";
    public override string IconReference => "Omnipotence";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new OmnipotenceTalent();
    }
    
    public override int MasteryCompletionRequirement => 5;

    protected override List<string> GetPositiveLines()
    {
        var text = base.GetPositiveLines();
        // Shows 100 × 10 = 1000 in the first positive line.
        text[0] = string.Format(text[0], 100 * LEGENDARY_TALENT_INCREASE);
        return text;
    }
    
    public override List<Ability> AddedAbilities => new()
    {
        new AxeTossAbility()
    };

    public override void ApplyRunSettings()
    {
        // The base call runs first, so the halving applies to whatever interval it leaves; 2 s
        // becomes 1 s.
        base.ApplyRunSettings();
        // Enemies spawn twice as quickly
        levelManager.BaseTimeBetweenEnemySpawns /= 2;
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // Additive, so this stacks on any modifier the loadout already has.
        runManager.CharacterSheet.LegendaryTalentProbabilityModifier += LEGENDARY_TALENT_INCREASE;
        runManager.CharacterSheet.MinimumHeightForLegendaryTalentOverride = 0;

        var runData = runManager.CharacterClass.RunData;
        // Assigns a new list instead of adding to the old one, so for this run the class's earlier
        // legendary types are replaced by exactly these.
        runData.LegendaryTypes = new List<Type>()
        {
            typeof(OverconfidentTalent),
            typeof(WrathTalent),
            typeof(MegaMushTalent),
            typeof(MountainTalent),
            typeof(PowerSpikeTalent),
            typeof(WellAgedTalent),
            typeof(BruteTalent),
            typeof(RegularWorkoutTalent),
            typeof(BullseyeTalent),
            typeof(LiqouriceCollectorTalent),
            typeof(VeteranTalent),
            typeof(VortechTimecrackerTalent),
            typeof(OmnicienceTalent),
            typeof(TheTwoRingTalent),
            typeof(EldarTalent),
            typeof(SecretIngredientTalent),
            typeof(RegularUpdateTalent),
        };
    }
}
