/*
 * Base type for challenge variants: it builds a challenge's name, tagline, rule lines and reward
 * text from localization keys derived from the subclass's type name, decides unlocking from save
 * data, and applies the variant's changes to a run. Subclasses override virtual properties to
 * declare abilities, talents, enemy bonuses, seeds and starting level or night, and extend the two
 * Apply methods after calling the base. Both Apply methods fetch the shared managers into
 * protected fields, so subclass code using runManager, levelManager or talentManager must run
 * after the base call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class ChallengeData
{
    protected Talent challengeRewardTalent;

    public abstract string ClassReference { get; }
    public virtual bool IsEndlessNightmare { get { return false; } }
    public virtual string SkinReference { get { return "DefaultCharacterSkin"; } }

    /// <summary>
    /// The name of the challenge displayed in the menu
    /// </summary>
    public virtual string ChallengeName { get { return Manager.Get<LocalizationManager>().GetLocalizedValue("Challenges-" + LocalizationReference + "-Name"); } }

    /// <summary>
    /// Builds a fresh list on every access, ordering all neutral lines first, then positive, then
    /// negative; lines come through the overridable Get*Lines methods, so subclass formatting is
    /// included.
    /// </summary>
    public List<RuleDescriptor> RuleDescriptors
    {
        get
        {
            List<RuleDescriptor> results = new List<RuleDescriptor>();

            List<string> neutral_lines = GetNeutralLines();
            for (int i = 0; i < neutral_lines.Count; i++)
            {
                results.Add(new RuleDescriptor()
                {
                    RuleType = RuleType.Neutral,
                    Description = neutral_lines[i]
                });
            }

            List<string> positive_lines = GetPositiveLines();
            for (int i = 0; i < positive_lines.Count; i++)
            {
                results.Add(new RuleDescriptor()
                {
                    RuleType = RuleType.Positive,
                    Description = positive_lines[i]
                });
            }

            List<string> negative_lines = GetNegativeLines();
            for (int i = 0; i < negative_lines.Count; i++)
            {
                results.Add(new RuleDescriptor()
                {
                    RuleType = RuleType.Negative,
                    Description = negative_lines[i]
                });
            }

            return results;
        }
    }

    protected virtual List<string> GetNeutralLines() { return GetRuleTypeLines(RuleType.Neutral); }
    protected virtual List<string> GetPositiveLines() { return GetRuleTypeLines(RuleType.Positive); }
    protected virtual List<string> GetNegativeLines() { return GetRuleTypeLines(RuleType.Negative); }

    protected List<string> GetRuleTypeLines(RuleType rule_type)
    {
        List<string> results = new List<string>();
        // Reads consecutive indices from 0 and stops at the first missing key, so a gap in the
        // numbering ends the list; with no entry 0 the result is empty.
        for (int i = 0; TryGetRuleDescription(rule_type, i, out string description); i++)
        {
            results.Add(description);
        }
        return results;
    }

    protected virtual bool TryGetRuleDescription(RuleType rule_type, int index, out string description)
    {
        // Key layout example: for ReadTheRoomChallenge and the second positive line, the key
        // becomes Challenges-ReadTheRoom-PosDesc1.
        string full_reference = "Challenges-" + LocalizationReference + "-";
        switch (rule_type)
        {
            case RuleType.Neutral:
                full_reference += "NeutDesc";
                break;
            case RuleType.Positive:
                full_reference += "PosDesc";
                break;
            case RuleType.Negative:
                full_reference += "NegDesc";
                break;
        }

        full_reference += index;

        LocalizationManager localization_manager = Manager.Get<LocalizationManager>();
        if (!localization_manager.HasLocalizedEntry(full_reference))
        {
            // Callers go by the false return, which ends the line list.
            description = "NO_ENTRY";
            return false;
        }

        description = localization_manager.GetLocalizedValue(full_reference);
        return true;
    }

    /// <summary>
    /// Strips every occurrence of Challenge from the class name, e.g. SickleSlayerChallenge gives
    /// SickleSlayer, which every localization key here uses.
    /// </summary>
    protected virtual string LocalizationReference { get { return GetType().Name.Replace("Challenge", ""); } }

    /// <summary>
    /// The base description that describes the challenge as a whole
    /// </summary>
    public virtual string BaseDescription { get { return Manager.Get<LocalizationManager>().GetLocalizedValue("Challenges-" + LocalizationReference + "-TagLine"); } }

    /// <summary>
    /// The base description of the challenge including all of the rules
    /// </summary>
    public virtual string ChallengeDescription
    {
        get
        {
            string result = "";
            // The tagline is prefixed, with a blank line after it, only when it resolves to a
            // non-empty string.
            if (!string.IsNullOrEmpty(BaseDescription))
            {
                result = BaseDescription + "\n\n";
            }
            result += RuleDescriptor.CreateRulesDescriptorBlock(RuleDescriptors);
            return result;
        }
    }

    /// <summary>
    /// Represents a the name of the reward in its entirety in a localized format
    /// Can be a type of skin (eg \"Snowball\") or the name of a talent (eg \"Sugar Rush\")
    /// </summary>
    public string ChallengeRewardDescription
    {
        get
        {
            // A reward talent takes precedence over a skin; UNKNOWN appears only when there is
            // neither a talent nor a skin reference.
            if (GetChallengeRewardTalent() != null)
            {
                return "[" + GetChallengeRewardTalent().DisplayName + "]";
            }
            else if (!string.IsNullOrEmpty(SkinReference))
            {
                string localization_text = Manager.Get<LocalizationManager>().GetLocalizedValue("Challenges-Reward-Skin");
                // The skin key drops every Skin substring from the reference, so BottleHeadSkin
                // looks up Skin-BottleHead.
                string skin_name = Manager.Get<LocalizationManager>().GetLocalizedValue("Skin-" + SkinReference.Replace("Skin", ""));
                return string.Format(localization_text, skin_name);
            }
            else
            {
                return "UNKNOWN";
            }
        }
    }

    public Talent GetChallengeRewardTalent()
    {
        // Generated on first request and reused afterwards; when the generator returns null, as
        // the default does, it is called again on every request.
        if (challengeRewardTalent == null)
        {
            challengeRewardTalent = GenerateChallengeRewardTalent();
        }
        return challengeRewardTalent;
    }

    /// <summary>
    /// Used in the loadout menu to show how to unlock the challenge
    /// </summary>
    public string ChallengeUnlockDescription
    {
        get
        {
            string localization_text = Manager.Get<LocalizationManager>().GetLocalizedValue("General-ChallengeUnlock");
            // The localized unlock text receives the mastery level as its placeholder value.
            return string.Format(localization_text, MasteryCompletionRequirement);
        }
    }

    public virtual int StartingLevel { get { return 0; } }
    public virtual int StartingNight { get { return 1; } }
    public virtual int MasteryCompletionRequirement { get { return -1; } }

    public virtual bool Unlocked {
        get {
            if (IsCompleted)
            {
                return true;
            }
            // Save data is keyed by the class name without Class, e.g. AlchemistClass reads
            // Alchemist; with the default requirement of -1, any recorded mastery of -1 or higher
            // unlocks.
            return SaveManager.GetClassData(ClassReference.Replace("Class", "")).HighestMasteryBeaten >= MasteryCompletionRequirement;
        }
    }

    public virtual System.Type TestingLegendaryType { get { return null; } }

    public bool IsCompleted { get { return SaveManager.GetChallengesCompleted().Contains(ChallengeReference); } }
    /// <summary>
    /// Full type name, matched against the saved list of completed challenges.
    /// </summary>
    public string ChallengeReference { get { return GetType().ToString(); } }

    public virtual bool IsHidden { get { return false; } }

    protected virtual Talent GenerateChallengeRewardTalent() { return null; }

    public virtual int RunSeed { get { return -1; } }

    public virtual List<(Type, int)> AddedTalentTypes { get { return new List<(Type, int)>(); } }
    public virtual List<Ability> AddedAbilities { get { return new List<Ability>(); } }
    public virtual List<(Type, int)> AddedEnemyBonusTypes { get { return new List<(Type, int)>(); } }
    public virtual List<string> AddedEnemyReferences { get { return new List<string>(); } }
    public virtual string WorldReferenceOverride { get { return ""; } }
    public virtual GameMode GameMode { get { return GameMode.Standard; } }
    public virtual string IconReference { get; }
    protected RunManager runManager;
    protected LevelManager levelManager;
    protected TalentManager talentManager;
    protected WorldManager worldManager;

    public virtual void ApplyRunSettings()
    {
        // The three shared managers are also fetched in ApplyLoadoutSettings; worldManager is set
        // only here.
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        talentManager = Manager.Get<TalentManager>();
        worldManager = Manager.Get<WorldManager>();

        if (!string.IsNullOrEmpty(WorldReferenceOverride))
        {
            worldManager.SetSelectedWorld(WorldReferenceOverride);
        }

        // Only seeds of 1234 or more replace the run seed, so the default -1 keeps whatever seed
        // the run already has.
        if (RunSeed >= 1234)
        {
            runManager.RunSeed = RunSeed;
        }

        // Each tuple is a bonus type and a count; the type is instantiated count times through its
        // parameterless constructor and must derive from EnemyDifficultyBonus, or the cast throws.
        for (int i = 0; i < AddedEnemyBonusTypes.Count; i++)
        {
            (Type, int) tuple = AddedEnemyBonusTypes[i];
            for (int j = 0; j < tuple.Item2; j++)
            {
                EnemyDifficultyBonus bonus = (EnemyDifficultyBonus)Activator.CreateInstance(tuple.Item1);
                levelManager.AddEnemyDifficultyBonus(bonus);
            }
        }

        for (int i = 0; i < AddedEnemyReferences.Count; i++)
        {
            string enemy_reference_name = AddedEnemyReferences[i];
            // Enemies are matched by reference name among the locked enemies; a name with no match
            // is logged and skipped rather than stopping setup.
            EnemySpawn enemy = levelManager.LockedEnemies.FirstOrDefault(e => (enemy_reference_name == e.Enemy.ReferenceName) );
            if (enemy == null)
            {
                Debug.LogError("Could not find enemy: " + enemy_reference_name);
                continue;
            }
            levelManager.AddEnemyToSpawnPool(enemy);
        }

        if (TestingLegendaryType != null)
        {
            talentManager.TestingLegendaryType = TestingLegendaryType;
            // The legendary probability modifier is assigned, not added, replacing any earlier
            // value with 5.
            runManager.CharacterSheet.LegendaryTalentProbabilityModifier = 5f;
        }

        if (IsEndlessNightmare)
        {
            Manager.Get<EndlessNightmareManager>().StartEndlessNightmareMode();
        }
    }

    public virtual void ApplyLoadoutSettings()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        talentManager = Manager.Get<TalentManager>();

        // Run data is regenerated with an empty package list first; subclass edits to RunData made
        // after the base call act on this fresh data.
        runManager.CharacterClass.GenerateNewRunData(new List<TalentPackage>());

        // Each tuple grants count free instances of the talent type, each created through its
        // parameterless constructor.
        for (int i = 0; i < AddedTalentTypes.Count; i++)
        {
            (Type, int) tuple = AddedTalentTypes[i];
            for (int j = 0; j < tuple.Item2; j++)
            {
                Talent talent = (Talent)Activator.CreateInstance(tuple.Item1);
                talent.Initialise(-1);
                runManager.AddTalentForFree(talent);
            }
        }

        for (int i = 0; i < AddedAbilities.Count; i++)
        {
            // The default ability should already exist in the list
            if (i <= 0)
            {
                continue;
            }

            runManager.AddAbility(AddedAbilities[i]);
        }

        for (int i = 0; i < StartingLevel; i++)
        {
            // Each pass grants exactly the experience needed for the next level, so StartingLevel
            // 3 yields three level-ups.
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, false);
        }

        // Stored as nights already survived, so the default StartingNight of 1 gives 0.
        levelManager.NightsSurvived = StartingNight - 1;
    }
}
