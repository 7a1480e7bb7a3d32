/*
 * Configures the archer through PlayerClass overrides: Charges as its resource, Arrow ammo,
 * knockback and cooldown reduction as primary stats, and its talent, relic and ability pools. It
 * is always unlocked, and has talent shops only under IsSupplyChainChallenge. Static helpers fire
 * homing missiles, either in a chosen lane or in random lanes from the player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArcherClass : PlayerClass
{
    private const string HOMING_MISSILE_PREFAB_REFERENCE = "HomingMissile";
    /// <summary>
    /// The missile's range and speed are fixed here rather than read from the character sheet.
    /// </summary>
    private const float HOMING_MISSILE_RANGE = 20f;
    private const float HOMING_MISSILE_SPEED = 6f;

    public bool IsSupplyChainChallenge;

    public override bool Unlocked => true;
    /// <summary>
    /// Reads the flag on each access.
    /// </summary>
    public override bool HasTalentShops => IsSupplyChainChallenge;

    // The archer's abilities cost nothing and run on their own charges (its Charges resource stays hidden)
    protected override void SetUpCharacterSheet(CharacterSheet character_sheet) => character_sheet.AbsoluteMinimumAbilityCost = 0;

    protected override string AmmoReference => "Arrow";
    protected override Type ResourceType => typeof(Charges);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.Knockback, CombatStat.CooldownReduction };

    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(LandMinesGainTalent), typeof(QuickFireGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(PiercingTalent), typeof(MonsterSlayerTalent))
    };

    protected override List<Type> TalentPackageTypes => new List<Type>
    {
        typeof(ChargesPackage), typeof(CriticallyAcclaimedPackage), typeof(HomingMissilesTalentPackage),
        typeof(InventionsTalentPackage), typeof(LootPackage), typeof(OrbitalPackage), typeof(ShrinkPackage),
        typeof(TrapsPackage), typeof(QuiversPackage), typeof(BountiesPackage)
    };

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonArcherRelic), typeof(RareArcherRelic), typeof(EpicArcherRelic), typeof(LegendaryArcherRelic), typeof(MythicArcherRelic) };

    /// <summary>
    /// The weights sum to 14: damage and attack speed at 3 each, knockback and experience at 1
    /// each.
    /// </summary>
    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(DamageUpTalent), 3 },
        { typeof(AttackSpeedUpTalent), 3 },
        { typeof(CritUpTalent), 2 },
        { typeof(RangeUpTalent), 2 },
        { typeof(KnockbackUpTalent), 1 },
        { typeof(HealthUpTalent), 2 },
        { typeof(ExperienceUpTalent), 1 }
    };

    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(BarbedWireTalent), typeof(BlastPowderTalent), typeof(BrutalBountyTalent), typeof(DeadlyFocusTalent),
        typeof(EnergyCollectorTalent), typeof(PerfectAimTalent), typeof(FatefulKnowledgeTalent), typeof(SanguineBountyTalent),
        typeof(SparkQuiverTalent), typeof(ToyBoxTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(InvokedWeaponTalent), typeof(ScienceProjectTalent), typeof(TwinStrikeTalent),
        typeof(VortechGeneratorTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(MassacreTalent), typeof(RegularSuppliesTalent),
        typeof(ReplicatingQuiverTalent), typeof(VeteranTalent), typeof(VortechTimecrackerTalent)
    }).ToList();

    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(SupplyDropTalent)
    };

    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(BandageAbility), typeof(BarrierAbility), typeof(FrostTrapAbility), typeof(HailOfArrowsAbility),
        typeof(MinesAbility), typeof(QuickFireAbility), typeof(ScoopUpAbility), typeof(VortechAimBotAbility)
    };

    // A homing missile turns toward the nearest enemy; its style joins CombatManager.AddHomingObject, which removes the oldest past the maximum
    public static Bullet SpawnHomingMissileInDirection(Direction direction, Vector3 position)
    {
        // The damage comes from a freshly created HomingMissileGameplayElement.
        // FireClassProjectile can return null, so the result is checked before use.
        Bullet missile = FireClassProjectile(HOMING_MISSILE_PREFAB_REFERENCE, HomingMissileGameplayElement.ATTACK_TAG, direction, position,
            HOMING_MISSILE_RANGE, HOMING_MISSILE_SPEED, new HomingMissileGameplayElement().Damage);

        if (missile != null)
        {
            // The homing style is attached only when a missile was actually spawned.
            missile.gameObject.AddComponent<HomingMovementStyle>();
        }
        return missile;
    }

    /// <summary>
    /// Each call picks its own random lane.
    /// </summary>
    public static void SpawnHomingMissileInRandomDirection(Vector3 position) => SpawnHomingMissileInDirection(InputManager.GetRandomDirection(), position);

    public static void SpawnHomingMissilesFromPlayerInRandomDirection(int count)
    {
        // Each missile gets its own random lane. A count of zero or less spawns none.
        for (int i = 0; i < count; i++)
        {
            SpawnHomingMissileInRandomDirection(PlayerPosition);
        }
    }
}
