/*
 * Configures the Summoner class. It unlocks at mastery 6, uses a helper prefab as its ammo and
 * Spirit as its resource, and adds its own trait blocks, packages, relics and talent pools to the
 * general ones from PlayerClass. Its combo counts sacrifices, wired by
 * ApplyModeSpecificModifications to the run's helper-death-by-collision event. The static
 * gravestone helpers place gravestones through SpawnLaneObject into the CombatManager's per-lane
 * lists, at random distances and with lanes taken in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SummonerClass : PlayerClass
{
    private const string GRAVESTONE_PREFAB_REFERENCE = "Gravestone";
    private const string GRAVESTONE_TAG = "Gravestone";
    private const float MINIMUM_GRAVESTONE_DISTANCE = 1.5f;
    private const float MAXIMUM_GRAVESTONE_DISTANCE = 3.5f;
    private const float BEYOND_THE_GRAVE_KNOCKBACK = 0.2f; // twice the knockback of an attack that isn't a basic attack (EnemyUnit.ApplyKnockback)

    protected override int UnlockMasteryRequirement => 6;
    public override bool RotateAmmo => false;
    public override bool HasStrikableAttacks => true;
    public override int MaximumHelperCount => 30;
    /// <summary>
    /// Switches the combo from kills to the sacrifices counted in CountSacrifice.
    /// </summary>
    public override ComboType ComboType => ComboType.Sacrifices;

    // Basic attacks summon a snail helper rather than firing a projectile
    protected override Attack GetAmmoPrefab(ResourcesManager resources_manager) => resources_manager.GetHelperPrefab(AmmoReference);

    protected override string AmmoReference => "SnailHelper";
    protected override Type ResourceType => typeof(Spirit);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.HelperDamage, CombatStat.HelperHealth, CombatStat.Lifesteal, CombatStat.AbilityPower, CombatStat.ResourceRegeneration };

    /// <summary>
    /// Block 0 opens at class level 1, the shared upgrade block at 7 and the last block at 13.
    /// </summary>
    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(GigantifyGainTalent), typeof(SummonLilBlobGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(AnalysisTalent), typeof(InspiringKnowledgeTalent))
    };

    protected override List<Type> TalentPackageTypes => new List<Type>
    {
        typeof(BlobsPackage), typeof(DecompositionPackage), typeof(MPRegenPackage), typeof(LifestealPackage),
        typeof(AbilityHelperPackage), typeof(SacrificePackage), typeof(SpookyScaryPackage), typeof(FliesPackage),
        typeof(SnailShellPackage), typeof(RestInPiecesPackage)
    };

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonSummonerRelic), typeof(RareSummonerRelic), typeof(EpicSummonerRelic), typeof(LegendarySummonerRelic), typeof(MythicSummonerRelic) };

    /// <summary>
    /// These common weights sum to 14, so HelperDamageUpTalent comes up 3 times in 14 before any
    /// doubling by perks.
    /// </summary>
    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(HelperDamageUpTalent), 3 },
        { typeof(LifestealUpTalent), 2 },
        { typeof(MPRegenRateTalent), 2 },
        { typeof(MaximumMPTalent), 2 },
        { typeof(CooldownReductionTalent), 2 },
        { typeof(ExperienceUpTalent), 1 },
        { typeof(HealthUpTalent), 2 }
    };

    /// <summary>
    /// Adds class-specific talents to the general rare list; any duplicates are dropped when run
    /// data is built.
    /// </summary>
    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(BombHelperTalent), typeof(FlameHelperTalent), typeof(FrightfulMotivationTalent),
        typeof(GraveSacrificeTalent), typeof(GraveyardShiftTalent), typeof(HelperHealthUpTalent), typeof(MindRendTalent),
        typeof(PayRespectsTalent), typeof(TenaciousDemonsTalent), typeof(VileCursesTalent),
        typeof(WorthySacrificeTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(DeathriteTalent), typeof(GhastlySacrificeTalent), typeof(SoulAbsorptionTalent),
        typeof(SpookySlitherTalent), typeof(TrueEndingTalent), typeof(TwoByTwoTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(BurstingSacrificeTalent), typeof(EternalRestTalent), typeof(MonarchTalent),
        typeof(RegularTrainingTalent), typeof(ScourgeTalent), typeof(ShellyShellsTalent), typeof(SimulacrumTalent),
        typeof(SkeletonKeyTalent), typeof(UnnaturalGrowthTalent)
    }).ToList();

    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(CompanionOozeTalent)
    };

    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(CallOfTheHauntedAbility), typeof(CorruptedContractAbility), typeof(GigantifyAbility), typeof(GraveContractAbility),
        typeof(InfestationAbility), typeof(LaidToRestAbility), typeof(PollutedContractAbility),
        typeof(SummonGoodBoyAbility), typeof(SummonGooglyAbility), typeof(SummonLilBlobAbility),
        typeof(SummonMegaBlobAbility), typeof(SummonOrbAbility), typeof(TheHordeAbility)
    };

    // The Summoner's combo counts sacrifices: helpers that die striking an enemy
    public override void ApplyModeSpecificModifications(GameMode game_mode) => Run.OnHelperDeathFromCollision.AddListener(CountSacrifice);

    /// <summary>
    /// Raises the run's sacrifice count by one and compares the combo level before and after, so
    /// OnComboLevelIncreased fires only when this sacrifice moves the level up, carrying the new
    /// level.
    /// </summary>
    private static void CountSacrifice(Helper helper)
    {
        int old_combo_level = Run.GetCurrentComboLevel();
        Run.CharacterSheet.CurrentSacrificeComboCount++;

        if (Run.GetCurrentComboLevel() > old_combo_level)
        {
            Run.OnComboLevelIncreased.Invoke(Run.GetCurrentComboLevel());
        }
    }

    // Gravestones stand from night to night and apply Decay to the enemies that hit them; with Beyond The Grave they take
    // one more hit and knock back twice as far
    public static void SpawnGravestone(Direction direction, Vector3 position)
    {
        // Gravestones use the shared per-lane cap, deal no damage and remain past the night's end.
        Bullet gravestone = SpawnLaneObject(Manager.Get<CombatManager>().GravestonesPerLane, CharacterSheet.MAXIMUM_GRAVESTONES_PER_LANE,
            GRAVESTONE_PREFAB_REFERENCE, GRAVESTONE_TAG, direction, position, 0, false);

        if (gravestone == null)
            return;

        // The damaged unit is cast to EnemyUnit, so this listener expects only enemies to strike
        // gravestones.
        gravestone.OnUnitDamaged.AddListener((attack, unit) => ((EnemyUnit)unit).TryAddStatusEffect(new DecayStatusEffect()));
        // Checked once at spawn, so a gravestone placed before Beyond The Grave is gained keeps
        // its normal piercing and knockback.
        if (Run.CharacterSheet.HasBeyondTheGrave)
        {
            gravestone.SetPiercing(1);
            gravestone.KnockbackOverride = BEYOND_THE_GRAVE_KNOCKBACK;
        }
    }

    public static void SpawnGravestoneRandomlyInDirection(Direction direction)
    {
        // A random float from 1.5 to 3.5 units out from the player.
        float distance = UnityEngine.Random.Range(MINIMUM_GRAVESTONE_DISTANCE, MAXIMUM_GRAVESTONE_DISTANCE);
        // The lane's direction vector is scaled by that distance and added to the player's
        // position.
        SpawnGravestone(direction, PlayerPosition + (Vector3)(InputManager.DirectionVectors[direction] * distance));
    }

    // Gravestones go into the lanes in turn, starting from a random one
    public static void SpawnGravestonesInSequence(int count)
    {
        // The integer range excludes its top, so the first lane is 0 to 3.
        int first_lane = UnityEngine.Random.Range(0, 4);

        for (int i = 0; i < count; i++)
        {
            // Wraps around the four directions: starting at 2, five gravestones go to lanes 2, 3,
            // 0, 1 and 2.
            SpawnGravestoneRandomlyInDirection((Direction)((first_lane + i) % 4));
        }
    }
}
