/*
 * Holds one run's talent pools for a class and its talent package offers. The constructor merges
 * the class's base talents with those of the starting active packages, keeping only unlocked
 * types, and copies the common pool sizes so the run can change them. GenerateTalentPackageChoice
 * then offers random packages from those still discoverable and not active, each with a bonus
 * flag. RerollTalentPackageInNextChoice swaps one offer for a package not yet offered or rerolled
 * since the last generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayerClassRunData
{
    /// <summary>
    /// Three offers per choice, each with a 10% chance of being flagged as a bonus.
    /// </summary>
    private const int PACKAGE_CHOICE_COUNT = 3;
    private const float BONUS_PACKAGE_CHANCE = 0.1f;

    public List<Type> RareTypes;
    public List<Type> EpicTypes;
    public List<Type> LegendaryTypes;
    public List<Type> MythicTypes;
    public List<Type> AbilityTypes;
    public List<Type> ShopRareTypes;
    public List<Type> ShopEpicTypes;
    public Dictionary<Type, int> PoolSizeByCommonTypes;

    public List<TalentPackage> ActiveTalentPackages;
    public List<TalentPackage> NextTalentPackageChoice = new List<TalentPackage>();
    public List<bool> NextTalentPackageBonusPackageStatuses = new List<bool>();

    private List<TalentPackage> discoverablePackages;
    private List<TalentPackage> rerolledPackages = new List<TalentPackage>();

    public bool TalentPackagesCanBeDiscovered => discoverablePackages.Count > 0;

    // The talents of the packages active from the start join the class's own pools
    public PlayerClassRunData(PlayerClass player_class, List<TalentPackage> active_packages, List<TalentPackage> discoverable_packages)
    {
        ActiveTalentPackages = active_packages;
        discoverablePackages = discoverable_packages;
        // Distinct drops duplicates from the base and package lists; legendaries and mythics take
        // no talents from packages.
        RareTypes = GetUnlockedTypes(player_class.BaseRareTalents.Concat(active_packages.SelectMany(p => p.RareTalentTypes)));
        EpicTypes = GetUnlockedTypes(player_class.BaseEpicTalents.Concat(active_packages.SelectMany(p => p.EpicTalentTypes)));
        LegendaryTypes = GetUnlockedTypes(player_class.BaseLegendaryTalents);
        MythicTypes = GetUnlockedTypes(player_class.BaseMythicTalents);
        // Abilities are de-duplicated but not checked for unlocks.
        AbilityTypes = player_class.BaseAbilities.Concat(active_packages.SelectMany(p => p.AbilityTypes)).Distinct().ToList();
        // Separate copies, so removing a type from a shop pool leaves the regular pool unchanged,
        // and the reverse.
        ShopRareTypes = RareTypes.ToList();
        ShopEpicTypes = EpicTypes.ToList();
        // A new dictionary, so run changes to pool sizes never reach the class's own table.
        PoolSizeByCommonTypes = new Dictionary<Type, int>(player_class.PoolSizeByCommonTalent);
    }

    // Talents locked behind a challenge or a class level stay out of the run until they are unlocked
    private static List<Type> GetUnlockedTypes(IEnumerable<Type> types) => types.Distinct().Where(t => ((Talent)Activator.CreateInstance(t)).IsUnlocked).ToList();

    /// <summary>
    /// Matched by ID, since packages are made anew on each listing.
    /// </summary>
    public List<TalentPackage> GetRemainingChoosablePackages() => discoverablePackages.Where(p => !ActiveTalentPackages.Exists(a => a.ID == p.ID)).ToList();

    public List<TalentPackage> GetPossibleRerollPackages() => GetRemainingChoosablePackages().Where(p => !NextTalentPackageChoice.Contains(p) && !rerolledPackages.Contains(p)).ToList();

    public void GenerateTalentPackageChoice()
    {
        rerolledPackages.Clear();
        NextTalentPackageChoice = GetRemainingChoosablePackages().OrderBy(p => UnityEngine.Random.value).Take(PACKAGE_CHOICE_COUNT).ToList();
        // One flag per offered package at the same index; a reroll replaces only the package, so
        // the flag stays with its slot.
        NextTalentPackageBonusPackageStatuses = NextTalentPackageChoice.Select(p => UnityEngine.Random.value < BONUS_PACKAGE_CHANCE).ToList();
    }

    public void RerollTalentPackageInNextChoice(TalentPackage package)
    {
        int index = NextTalentPackageChoice.IndexOf(package);
        List<TalentPackage> options = GetPossibleRerollPackages();

        // Does nothing for a package not in the current offer, or when no other package is left.
        if (index < 0 || options.Count == 0)
        {
            return;
        }

        rerolledPackages.Add(package);
        NextTalentPackageChoice[index] = options[UnityEngine.Random.Range(0, options.Count)];
    }
}
