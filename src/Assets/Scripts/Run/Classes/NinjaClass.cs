/*
 * Configures the ninja: Trophies as its resource, Shuriken ammo, a 5-shot clip, quests and clans,
 * and talents that class levels unlock directly. Availability depends on the WaveOfShadows DLC.
 * Static helpers spawn soulflames that orbit the player and can refresh the lifetimes of those
 * already out. Others place prisms outward along a lane, which boost basic attacks passing through
 * them via OnPrismStruck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NinjaClass : PlayerClass
{
    private const string SOULFLAME_PREFAB_REFERENCE = "Soulflame";
    private const string PRISM_PREFAB_REFERENCE = "Prism";
    /// <summary>
    /// A lane's n-th prism, counting from 0, sits 1.5 + n × 0.6 units from the player; the third is
    /// at 2.7.
    /// </summary>
    private const float PRISM_BASE_OFFSET = 1.5f;
    private const float PRISM_SPACING = 0.6f;
    private const int SHOTS_PER_CLIP = 5;

    /// <summary>
    /// Checked on each access. Without the DLC, the class is both locked and hidden.
    /// </summary>
    public override bool Unlocked => Manager.Get<DLCManager>().DLCIsActive(DLCType.WaveOfShadows);
    public override bool Hidden => !Unlocked;
    public override bool HasQuests => true;
    public override bool HasClans => true;
    public override bool HasStrikableAttacks => true;
    public override bool UnlockTalentsInsteadOfPackagesFromClassLevels => true;
    public override List<Type> PortalTypes => base.PortalTypes.Concat(new List<Type> { typeof(ValorousPortalTalent) }).ToList();

    // The ninja's abilities cost nothing (its Trophies go to the clans)
    protected override void SetUpCharacterSheet(CharacterSheet character_sheet)
    {
        character_sheet.ShotsPerClip = SHOTS_PER_CLIP;
        character_sheet.AbsoluteMinimumAbilityCost = 0;
    }

    /// <summary>
    /// The talents the ninja's class levels unlock, used in place of packages because of the flag
    /// above.
    /// </summary>
    public override List<Type> GetAllClassLevelTalentUnlocks() => new List<Type>
    {
        typeof(GrindsetTalent), typeof(SpiritOfAdventureTalent), typeof(BlessingTalent), typeof(CriticalLeechTalent), typeof(FractureTalent),
        typeof(SerpentsCurseTalent), typeof(DreamwalkerTalent), typeof(RadianceTalent), typeof(ClearMindTalent), typeof(PhantomTalent)
    };

    protected override string AmmoReference => "Shuriken";
    protected override Type ResourceType => typeof(Trophies);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.Influence, CombatStat.ReloadTime };

    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(ManifestationGainTalent), typeof(AdrenalineGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(CrescentLeapTalent), typeof(GiftedTalent))
    };

    /// <summary>
    /// Empty: class levels unlock the talents listed in GetAllClassLevelTalentUnlocks rather than
    /// packages.
    /// </summary>
    protected override List<Type> TalentPackageTypes => new List<Type>();

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonNinjaRelic), typeof(RareNinjaRelic), typeof(EpicNinjaRelic), typeof(LegendaryNinjaRelic), typeof(MythicNinjaRelic) };

    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(ReputationUpTalent), 3 },
        { typeof(SideStepTalent), 1 },
        { typeof(DamageUpTalent), 2 },
        { typeof(CritUpTalent), 2 },
        { typeof(AttackSpeedUpTalent), 2 },
        { typeof(HealthUpTalent), 2 },
        { typeof(RangeUpTalent), 2 },
        { typeof(ReloadSpeedUpTalent), 2 }
    };

    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(BackstoryTalent), typeof(BarrageTalent), typeof(BombardmentTalent), typeof(CatalystTalent), typeof(ChainReactionTalent),
        typeof(DexterousComboTalent), typeof(EntropyTalent), typeof(EnvenomTalent), typeof(ExpungeTalent), typeof(ShadowStepTalent),
        typeof(StudyGroupTalent), typeof(SuperReloadSpeedUpTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(BlindTalent), typeof(CascadeTalent), typeof(CriticalMassTalent), typeof(DoubleDownTalent),
        typeof(HonorTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(ClearMindTalent), typeof(EternalEmbersTalent), typeof(HeartOfFlameTalent), typeof(HotShotTalent),
        typeof(ProdigyTalent), typeof(VirtueCollectorTalent), typeof(VitrimancyTalent)
    }).ToList();

    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(CharismaTalent)
    };

    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(AdrenalineAbility), typeof(AssaultAbility), typeof(CaltropsAbility), typeof(IronClawsAbility),
        typeof(ManifestationAbility), typeof(MoltenShardAbility), typeof(PoisonJitteAbility),
        typeof(SoulSearchingAbility), typeof(ToxicOverloadAbility)
    };

    public static void CreateSoulflame(Direction direction, bool resetDuration)
    {
        CharacterSheet sheet = Run.CharacterSheet;

        // Each live soulflame gets MaxDuration = TimeSurvived + SoulflameDuration. With 3 seconds
        // survived and a duration of 5, MaxDuration becomes 8, leaving a full 5 seconds from now.
        if (resetDuration && Manager.Get<CombatManager>().ActiveAttacksByTag.TryGetValue(SoulflameGameplayElement.ATTACK_TAG, out List<Attack> soulflames))
        {
            soulflames.ForEach(s => s.MaxDuration = (s as Bullet).TimeSurvived + sheet.SoulflameDuration);
        }

        // The new soulflame is fired after the refresh, so it is not part of the list just updated
        // and starts with its own SoulflameDuration.
        Bullet soulflame = FireClassProjectile(SOULFLAME_PREFAB_REFERENCE, SoulflameGameplayElement.ATTACK_TAG, direction, PlayerPosition,
            sheet.OrbitalRange, sheet.OrbitalSpeed, sheet.OrbitalDamage);

        if (soulflame != null)
        {
            // Orbit range, speed and damage come from the sheet's orbital stats.
            soulflame.IsOrbital = true;
            soulflame.MaxDuration = sheet.SoulflameDuration;
            OrbitalMovementStyle.ApplyMovementStyleToBullet(soulflame);
        }
    }

    public static void CreateSoulflameGroup(int count, Direction direction, bool resetDuration)
    {
        for (int i = 0; i < count; i++)
        {
            // With resetDuration set, every call in the loop refreshes the soulflames created by
            // the earlier calls.
            CreateSoulflame(direction, resetDuration);
        }
    }

    // Basic attacks strike the prisms they pass through (Molten, Frozen and Toxic Shard listen) and deal more damage for each
    public static Attack SpawnPrism(Direction direction, Vector3 position)
    {
        // Registered per lane in CombatManager.PrismsPerLane, with
        // CharacterSheet.MAXIMUM_PRISMS_PER_LANE passed as the lane limit.
        Bullet prism = SpawnLaneObject(Manager.Get<CombatManager>().PrismsPerLane, CharacterSheet.MAXIMUM_PRISMS_PER_LANE, PRISM_PREFAB_REFERENCE,
            PrismGameplayElement.ATTACK_TAG, direction, position, 0);

        if (prism != null)
        {
            // Lets basic attacks strike the prism, which raises OnAttackStruck and so calls
            // OnPrismStruck.
            prism.CanHaveBasicAttackStriker = true;
            prism.OnAttackStruck.AddListener(OnPrismStruck);
        }
        return prism;
    }

    private static void OnPrismStruck(Attack prism, Attack striker)
    {
        // Strikes by attacks that are not basic attacks add no bonus and raise no event.
        if (!striker.IsBasicAttack)
        {
            return;
        }

        striker.PrismsPassedThrough++;
        // The bonus is the rounded product of damage and multiplier: a 10-damage shot with a
        // multiplier of 0.3 gains 3. Run.OnPrismStruck fires only after the bonus is applied.
        striker.AdjustBonusDamage(Mathf.RoundToInt(striker.Damage * Run.CharacterSheet.PrismDamageMultiplier));
        Run.OnPrismStruck.Invoke(striker);
    }

    // Each new prism in a lane sits a little further out than the last
    public static Attack SpawnPrismAtDirectionalOffset(Direction direction)
    {
        Dictionary<Direction, List<Attack>> prisms = Manager.Get<CombatManager>().PrismsPerLane;
        // Counts only entries that are not null, so destroyed prisms free their spacing slot; an
        // empty or unknown lane counts as 0.
        int count = prisms.ContainsKey(direction) ? prisms[direction].Count(p => p != null) : 0;
        return SpawnPrism(direction, PlayerPosition + (Vector3)(InputManager.DirectionVectors[direction] * (PRISM_BASE_OFFSET + count * PRISM_SPACING)));
    }

    /// <summary>
    /// Chooses a random lane, then applies the same outward spacing as the directional version.
    /// </summary>
    public static Attack SpawnPrismInRandomDirection() => SpawnPrismAtDirectionalOffset(InputManager.GetRandomDirection());
}
