/*
 * Makes a wizard challenge that fills the pools from every talent package and makes some talents
 * mystery ones. The rare, epic and ability pools are rebuilt from the class base lists plus each
 * package's lists, a flag adds all enemy types on nights 5, 10 and 15, and the mystery talent
 * chance is set to 0.5. The three helpers follow one pattern. Each copies the base collection with
 * ToList, so appending never touches the class's own collection, then appends each package's types
 * in package order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TheQuestionChallenge : ChallengeData
{
    private const float MYSTERY_TALENT_PROBABILITY = 0.5f;

    public override string ClassReference => "WizardClass";

    public override string SkinReference => typeof(JesterSkin).ToString();

    public override string IconReference => "Gifted";

    public override int MasteryCompletionRequirement => 10;

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();
        // The 0.5 probability is shown as 50 in the negative line.
        lines[0] = string.Format(lines[0], (MYSTERY_TALENT_PROBABILITY * 100));
        return lines;
    }

    public override List<Ability> AddedAbilities => new()
    {
        new TornadoAbility()
    };

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();
        // The pools are rebuilt during loadout settings, and the mystery chance is set later in
        // ApplyRunSettings.
        runManager.CharacterClass.RunData.RareTypes = GetRareTypesOfAllPackages();
        runManager.CharacterClass.RunData.EpicTypes = GetEpicTypesOfAllPackages();
        runManager.CharacterClass.RunData.AbilityTypes = GetAbilityTypesOfAllPackages();
        runManager.CharacterSheet.AddAllEnemyTypesAtNight5And10And15 = true;
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(MasterfulHatTalent));
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();
        talentManager.MysteryTalentChance = MYSTERY_TALENT_PROBABILITY;
    }

    private List<System.Type> GetRareTypesOfAllPackages()
    {
        // Duplicates are not filtered. A type found in both the base list and a package, or in two
        // packages, appears more than once in the result.
        List<System.Type> rareTypes = runManager.CharacterClass.BaseRareTalents.ToList();
        // Each helper calls GetAllTalentPackages again rather than sharing one result.
        List<TalentPackage> allPackages = runManager.CharacterClass.GetAllTalentPackages();
        for (int i = 0; i < allPackages.Count; i++)
        {
            rareTypes.AddRange(allPackages[i].RareTalentTypes); 
        }
        return rareTypes;
    }

    private List<System.Type> GetEpicTypesOfAllPackages()
    {
        List<System.Type> epicTypes = runManager.CharacterClass.BaseEpicTalents.ToList();
        List<TalentPackage> allPackages = runManager.CharacterClass.GetAllTalentPackages();
        for (int i = 0; i < allPackages.Count; i++)
        {
            epicTypes.AddRange(allPackages[i].EpicTalentTypes);
        }
        return epicTypes;
    }

    private List<System.Type> GetAbilityTypesOfAllPackages()
    {
        List<System.Type> abilities = runManager.CharacterClass.BaseAbilities.ToList();
        List<TalentPackage> allPackages = runManager.CharacterClass.GetAllTalentPackages();
        for (int i = 0; i < allPackages.Count; i++)
        {
            abilities.AddRange(allPackages[i].AbilityTypes);
        }
        return abilities;
    }

}
