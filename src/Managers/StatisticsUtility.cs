/*
 * Builds the type catalogues behind the compendium and records them as discovered in the save.
 * Curse and enemy lists are fixed. Hex and enemy-pack lists come from reflection, filtered by
 * creating an instance of each type. Portal and talent lists are gathered from every entry of
 * PlayerClass.Classes. GetCompendiumEntryCount sums several of these lists once and caches the
 * total, and the Unlock methods walk the same lists and hand each type or instance to SaveManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class StatisticsUtility
{
    /// <summary>
    /// Holds -1 until the first GetCompendiumEntryCount call; any value of zero or more means the
    /// total is already computed and is reused.
    /// </summary>
    private static int compendium_Entry_Count = -1;

    /// <summary>
    /// Static cache filled on the first GetAllHexTypes call; null means it has not been built yet.
    /// </summary>
    private static List<Type> hexTypes = null;

    private static List<Type> enemyPackTypes = null;

    /// <summary>
    /// A new list is built on each read, so a caller may change it without affecting later reads.
    /// </summary>
    public static List<Type> PotionAbilityTypes
    {
        get
        {
            List<Type> list = new List<Type>();
            list.Add(typeof(PotionBoltAbility));
            list.Add(typeof(PotionWaveAbility));
            list.Add(typeof(PotionLanceAbility));
            list.Add(typeof(PotionNovaAbility));
            return list;
        }
    }


    /// <summary>
    /// Computed once from the fixed 25 curse types, 15 enemy types, the deduplicated portal types,
    /// 9 extra entries and the talent count of discoverable classes. For example, 6 portal types
    /// and 120 talent entries give 25 + 15 + 6 + 9 + 120 = 175. Later changes to
    /// PlayerClass.Classes are not reflected, and hex and enemy-pack types are not part of the
    /// total.
    /// </summary>
    public static int GetCompendiumEntryCount()
    {
        if (compendium_Entry_Count < 0)
        {
            compendium_Entry_Count = 0;
            compendium_Entry_Count += GetAllCurseTypes().Count;
            compendium_Entry_Count += GetAllEnemyTypes().Count;
            compendium_Entry_Count += GetAllPortalTypes().Count;

            // 9 generic
            compendium_Entry_Count += 9;

            compendium_Entry_Count += GetDiscoverableTalentCount();
        }

        return compendium_Entry_Count;
    }

    public static List<Type> GetAllCurseTypes()
    {
        List<Type> the_list = new List<Type>();

        the_list.Add(typeof(AddNewEnemyTypeDifficultyBonus));
        the_list.Add(typeof(EnemyEliteChanceIncrease));
        the_list.Add(typeof(EnemyHealthIncrease));
        the_list.Add(typeof(EnemySpeedUp));
        the_list.Add(typeof(EnemySpawnIncrease));
        the_list.Add(typeof(LongerDaysDifficultyBonus));
        the_list.Add(typeof(SpawnRateIncrease));
        the_list.Add(typeof(BulkEnemyBonus));
        the_list.Add(typeof(EnemyDamageUp));
        the_list.Add(typeof(DepravityEnemyBonus));
        the_list.Add(typeof(SanctityEnemyBonus));
        the_list.Add(typeof(StainlessEnemyBonus));
        the_list.Add(typeof(ExuberanceEnemyBonus));
        the_list.Add(typeof(SuperBulkEnemyBonus));
        the_list.Add(typeof(JumpScareEnemyBonus));
        the_list.Add(typeof(BoneToPickEnemyBonus));
        the_list.Add(typeof(LongLostEnemyBonus));
        the_list.Add(typeof(AlphagooEnemyBonus));
        the_list.Add(typeof(HerHighnessEnemyBonus));
        the_list.Add(typeof(TrickOrTreetEnemyBonus));
        the_list.Add(typeof(DivinityEnemyBonus));
        the_list.Add(typeof(FortifiedEnemyBonus));
        the_list.Add(typeof(IniquityEnemyBonus));
        the_list.Add(typeof(UnwaveringEnemyBonus));
        the_list.Add(typeof(RavenousEnemyBonus));

        return the_list;
    }

    public static List<Type> GetAllEnemyTypes()
    {
        List<Type> the_list = new List<Type>();

        the_list.Add(typeof(LilBlob));
        the_list.Add(typeof(Googly));
        the_list.Add(typeof(Monch));
        the_list.Add(typeof(Lorge));
        the_list.Add(typeof(Spodey));
        the_list.Add(typeof(Rat));
        the_list.Add(typeof(Blob));
        the_list.Add(typeof(Skelebob));
        the_list.Add(typeof(Squisher));
        the_list.Add(typeof(TreedleTwin));
        the_list.Add(typeof(Buster));
        the_list.Add(typeof(Gulf));
        the_list.Add(typeof(Omegoo));
        the_list.Add(typeof(Queen));
        the_list.Add(typeof(Tronk));

        return the_list;
    }

    public static List<Type> GetAllHexTypes()
	{
        // Each non-abstract Hex subtype is created through its parameterless constructor only to
        // read Rarity, and types whose Rarity is None are left out. Activator.CreateInstance
        // throws for a subtype without a public parameterless constructor. The cached list itself
        // is returned, so a caller that modifies it changes every later result.
        if (hexTypes == null)
		{
            hexTypes = new List<Type>();

            List<Type> types = TypeUtility.GetNonAbstractInheritedTypesOfType<Hex>();
            for (int i = 0; i < types.Count; i++)
			{
                Type type = types[i];
                Hex hex = (Hex)Activator.CreateInstance(type);
                if (hex.Rarity != TalentRarity.None)
				{
                    hexTypes.Add(type);
                }
			}
		}
        
        return hexTypes;
	}

    public static List<Type> GetAllEnemyPackTypes()
    {
        // Same lazy filtering as GetAllHexTypes, applied to EnemyPack subtypes and cached in
        // enemyPackTypes.
        if (enemyPackTypes == null)
        {
            enemyPackTypes = new List<Type>();

            List<Type> types = TypeUtility.GetNonAbstractInheritedTypesOfType<EnemyPack>();
            for (int i = 0; i < types.Count; i++)
            {
                Type type = types[i];
                EnemyPack pack = (EnemyPack)Activator.CreateInstance(type);
                if (pack.Rarity != TalentRarity.None)
                {
                    enemyPackTypes.Add(type);
                }
            }
        }

        return enemyPackTypes;
    }

    public static List<Type> GetAllPortalTypes()
    {
        List<PlayerClass> classes = PlayerClass.Classes;
        List<Type> the_list = new List<Type>();

        // A portal type shared by several classes is kept once, in the order it first appears.
        for (int i = 0; i < classes.Count; i++)
        {
            List<Type> types = classes[i].PortalTypes;
            for (int j = 0; j < types.Count; j++)
            {
                Type type = types[j];
                if (!the_list.Contains(type))
                {
                    the_list.Add(type);
                }
            }
        }

        return the_list;
    }

    public static int GetDiscoverableTalentCount()
    {
        List<PlayerClass> classes = PlayerClass.Classes;
        int total = 0;

        // Only classes with ClassIsDiscoverable contribute. Per-class lists are summed without
        // removing types shared between classes, and each list can hold repeats (upgrade talents
        // twice, each potion four times). The result therefore counts entries rather than distinct
        // types.
        for (int i = 0; i < classes.Count; i++)
        {
            PlayerClass class_reference = classes[i];
            if (class_reference.ClassIsDiscoverable)
            {
                total += GetAllTalentAndAbilityTypesForClass(class_reference).Count;
            }
        }

        return total;
    }

    public static List<Type> GetAllTalentAndAbilityTypes()
    {
        List<PlayerClass> classes = PlayerClass.Classes;
        List<Type> the_list = new List<Type>();

        // Unlike GetDiscoverableTalentCount, this merges every class, discoverable or not, and
        // keeps each type once.
        for (int i = 0; i < classes.Count; i++)
        {
            List<Type> types = GetAllTalentAndAbilityTypesForClass(classes[i]);
            for (int j = 0; j < types.Count; j++)
            {
                Type type = types[j];
                if (!the_list.Contains(type))
                {
                    the_list.Add(type);
                }
            }
        }

        return the_list;
    }

    public static List<Type> GetAllTalentAndAbilityTypesForClass(PlayerClass player_class)
    {
        List<Type> all_talent_types = new List<Type>();

        // An ability-gain choice talent stands for the ability it grants, so that ability's type
        // is added instead of the talent's own. For AlchemistClass these are skipped, because
        // potions are added per herb further down.
        for (int i = 0; i < player_class.ClassTraitBlocks.Count; i++)
        {
            List<Talent> talents = player_class.ClassTraitBlocks[i].GetChoiceTalents;
            for (int j = 0; j < talents.Count; j++)
            {
                Talent talent = talents[j];
                AbilityGainTalent ability_gain_talent = talent as AbilityGainTalent;
                if (ability_gain_talent != null)
                {
                    // We don't add alchemy ability gains here cause we add the extra abilities down below
                    if (!(player_class is AlchemistClass))
                    {
                        all_talent_types.Add(ability_gain_talent.AbilityToGain.GetType());
                    }
                }
                else
                {
                    all_talent_types.Add(talent.GetType());

                    // Upgrade A and B talents put their type in the list a second time, giving
                    // them two entries.
                    if (talent is AbilityUpgradeATalent || talent is AbilityUpgradeBTalent)
                    {
                        all_talent_types.Add(talent.GetType());
                    }
                }
            }
        }

        // Common pool keys are added without a duplicate check. Each later source adds only types
        // not already present, so a rare talent that is also a common key appears once.
        all_talent_types.AddRange(player_class.PoolSizeByCommonTalent.Select(c => c.Key));
        all_talent_types.AddRange(player_class.BaseRareTalents.Where(t => !all_talent_types.Contains(t)));
        all_talent_types.AddRange(player_class.BaseEpicTalents.Where(t => !all_talent_types.Contains(t)));
        all_talent_types.AddRange(player_class.BaseLegendaryTalents.Where(t => !all_talent_types.Contains(t)));
        all_talent_types.AddRange(player_class.BaseMythicTalents.Where(t => !all_talent_types.Contains(t)));
        all_talent_types.AddRange(player_class.BaseAbilities.Where(t => !all_talent_types.Contains(t)));

        // Talent packages add their rare, epic and ability types under the same rule of skipping
        // types already listed.
        List<TalentPackage> talent_packages = player_class.GetAllTalentPackages();
        for (int i = 0; i < talent_packages.Count; i++)
        {
            TalentPackage package = talent_packages[i];
            all_talent_types.AddRange(package.RareTalentTypes.Where(t => !all_talent_types.Contains(t)));
            all_talent_types.AddRange(package.EpicTalentTypes.Where(t => !all_talent_types.Contains(t)));
            all_talent_types.AddRange(package.AbilityTypes.Where(t => !all_talent_types.Contains(t)));
        }

        // Each potion type is added four times with no duplicate check, so the four potions give
        // an alchemist 16 entries.
        if (player_class is AlchemistClass)
        {
            List<Type> potion_types = PotionAbilityTypes;
            for (int i = 0; i < potion_types.Count; i++)
            {
                // We add alchemy like this cause the game tracks them differently with delineation between the herb types
                for (int j = 0; j < 4; j++)
                {
                    all_talent_types.Add(potion_types[i]);
                }
            }
        }

        if (player_class is NinjaClass)
        {
            all_talent_types.AddRange(SpiritClan.AllRewardTypes.Where(t => !all_talent_types.Contains(t)));
            all_talent_types.AddRange(BoneClan.AllRewardTypes.Where(t => !all_talent_types.Contains(t)));
            all_talent_types.AddRange(BloodClan.AllRewardTypes.Where(t => !all_talent_types.Contains(t)));
        }

        return all_talent_types;
    }

    public static void UnlockAllPortalCompendiumEntries()
    {
        // Records each portal against each class that lists it, so a shared portal is recorded
        // once per class. Every listed type must be a PortalTalent with a parameterless
        // constructor, or the cast or CreateInstance fails.
        List<PlayerClass> classes = PlayerClass.Classes;
        for (int i = 0; i < classes.Count; i++)
        {
            PlayerClass class_reference = classes[i];
            List<Type> types = class_reference.PortalTypes;
            for (int j = 0; j < types.Count; j++)
            {
                SaveManager.AddTalentDiscovery((PortalTalent)Activator.CreateInstance(types[j]), class_reference);
            }
        }
    }

    public static void UnlockAllTalentCompendiumEntries()
    {
        List<PlayerClass> classes = PlayerClass.Classes;
        for (int i = 0; i < classes.Count; i++)
        {
            PlayerClass class_reference = classes[i];
            List<Type> all_talent_types = GetAllTalentAndAbilityTypesForClass(class_reference);

            for (int j = 0; j < all_talent_types.Count; j++)
            {
                SaveManager.AddTalentDiscovery(all_talent_types[j], class_reference);
            }

            // On top of the repeated potion types already passed to AddTalentDiscovery, each
            // potion is recorded per herb. Here k runs 0 to 3 and is cast to HerbType.
            if (class_reference is AlchemistClass)
            {
                List<Type> potion_types = PotionAbilityTypes;
                for (int j = 0; j < potion_types.Count; j++)
                {
                    // We add alchemy like this cause the game tracks them differently with delineation between the herb types
                    for (int k = 0; k < 4; k++)
                    {
                        SaveManager.AddAbilityDiscovery(potion_types[j], (HerbType)k);
                    }
                }
            }
        }
    }

    public static void UnlockAddHexCompendiumEntries()
	{
        List<Type> all_types = GetAllHexTypes();

        for (int i = 0; i < all_types.Count; i++)
		{
            // Fresh instances are created here because GetAllHexTypes caches only the types.
            Hex hex = (Hex)Activator.CreateInstance(all_types[i]);
            SaveManager.AddHexDiscovery(hex);
        }
    }

    public static void UnlockAllEnemyPackEntries()
    {
        List<Type> all_types = GetAllEnemyPackTypes();

        for (int i = 0; i < all_types.Count; i++)
        {
            EnemyPack pack = (EnemyPack)Activator.CreateInstance(all_types[i]);
            SaveManager.AddEnemyPackDiscovery(pack);
        }
    }
}
