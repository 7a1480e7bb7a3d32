/*
 * Runs a Summoner challenge in which every ability has 15 charges that don't reset at night end
 * and must be spent. Ability and rare talents are more likely, cost nothing and have no height
 * minimum, and a duplicate ability adds 15 charges instead of rerolling. Basic helpers lose one
 * hit, and three summon abilities join the class pool. Abilities held at loadout are overridden
 * directly, and later ones through OnAbilityGained.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ExtinctionChallenge : ChallengeData
{
    public override string ClassReference => typeof(SummonerClass).ToString();
    public override string IconReference => "Scythes";

    public override string SkinReference => typeof(SkullMaskSkin).ToString();

    public override int MasteryCompletionRequirement { get => 25; }

    private const int CHARGES_TO_ADD = 15;
    private const int BASIC_ATTACK_HITS = 1;
    private const float ABILITY_TALENT_PROBABILITY_INCREASE = 1;
    protected override List<string> GetNegativeLines()
    {
        List<string> list = base.GetNegativeLines();
        // Formats the first negative line with CHARGES_TO_ADD (15) and the second with 5.
        list[0] = string.Format(list[0], CHARGES_TO_ADD);
        list[1] = string.Format(list[1], 5);
        return list;
    }

    protected override List<string> GetPositiveLines()
    {
        List<string> list = base.GetPositiveLines();
        list[0] = string.Format(list[0], 100f);
        return list;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            var abilities = new List<Ability>();
            abilities.Add(new SummonLilBlobAbility());
            return abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Abilities already in the list are handled here, since the gain listener only covers
        // abilities added later.
        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            OverrideChargesForAbility(runManager.CharacterSheet.AbilityList[i]);
        }

        runManager.OnAbilityGained.AddListener(OnAbilityGained);
        runManager.CharacterSheet.ResetChargesOnNightEnd = false;
        // Basic helpers get one fewer hit for the whole run.
        runManager.CharacterSheet.BonusHitsOnBasicHelpers--;
        runManager.CharacterSheet.AbilityTalentProbabilityModifier += ABILITY_TALENT_PROBABILITY_INCREASE;
        runManager.CharacterSheet.RareTalentProbabilityModifier += ABILITY_TALENT_PROBABILITY_INCREASE;
        runManager.CharacterSheet.MinimumHeightForAbilityTalentOverride = 0;
        runManager.CharacterSheet.AbilityTalentsAreFree = true;
        runManager.CharacterSheet.AbilitiesRerollOnDuplicateOrMaxReached = false;
        // Adds to any existing bonus rather than replacing it.
        runManager.CharacterSheet.ChargesToAddToDuplicateAbilities += CHARGES_TO_ADD;
        runManager.CharacterClass.RunData.AbilityTypes.Add(typeof(SummonSkelebobAbility));
        runManager.CharacterClass.RunData.AbilityTypes.Add(typeof(SummonOmegooAbility));
        runManager.CharacterClass.RunData.AbilityTypes.Add(typeof(SummonLorgeAbility));
    }

    private void OnAbilityGained(Ability ability)
    {
        OverrideChargesForAbility(ability);
    }

    private void OverrideChargesForAbility(Ability ability)
    {
        // The charge count is overridden before ResetCharges is called on the ability.
        ability.OverrideCharges(CHARGES_TO_ADD);
        ability.ForceUseCharges = true;
        ability.ResetCharges();
    }
}
