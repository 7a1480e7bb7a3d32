/*
 * Configures the warrior for the PlayerClass base by overriding its properties: attack flags, ammo
 * reference, resource type, primary stats, trait blocks, talent packages, relics, common talent
 * counts, talent lists by rarity and abilities. Every list property builds a new collection on
 * each read, so a caller can change what it gets without touching the class. The rare, epic and
 * legendary lists put the base class's general talents first and the warrior's own after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WarriorClass : PlayerClass
{
    /// <summary>
    /// Seconds that SetUpCharacterSheet writes into the character sheet as the raw interval between
    /// health regeneration ticks.
    /// </summary>
    private const float HEALTH_REGEN_TICK_TIME = 10f;

    protected override int UnlockMasteryRequirement => 3;
    public override bool StretchedBasicAttacks => true;
    public override bool StretchedBasicAttackCollider => true;
    public override bool ShouldAnimateAttacksWhileBlinded => true;

    // Only the warrior regenerates health: 5 every 10 seconds to begin with (the source gives no value), which the regeneration talents quicken
    protected override void SetUpCharacterSheet(CharacterSheet character_sheet) => character_sheet.rawTimeBetweenHealthRegenTicks = HEALTH_REGEN_TICK_TIME;

    /// <summary>
    /// Must match an ammo prefab reference; GameAssets lists Slash among its ammo prefabs, and
    /// those get a Bullet component.
    /// </summary>
    protected override string AmmoReference => "Slash";
    protected override Type ResourceType => typeof(Rage);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.Knockback, CombatStat.ParryChance, CombatStat.Size, CombatStat.HealthRegeneration };

    /// <summary>
    /// Three blocks in order: a choice between two gain talents, the base class's shared
    /// AbilityUpgradeBlock, then a choice between two further talents.
    /// </summary>
    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(AxeTossGainTalent), typeof(LightningStrikeGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(GlyphOfProtectionTalent), typeof(EnchantWeaponPrecisionTalent))
    };

    /// <summary>
    /// Ten talent package types for this class.
    /// </summary>
    protected override List<Type> TalentPackageTypes => new List<Type>
    {
        typeof(GetBackUpPackage), typeof(RagePackage), typeof(ParryPackage), typeof(KnockbackPackage),
        typeof(ThrowingWeaponsPackage), typeof(WarriorCritPackage), typeof(StrikeOutPackage), typeof(LargePackage),
        typeof(FearPackage), typeof(AllNetPackage)
    };

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonWarriorRelic), typeof(RareWarriorRelic), typeof(EpicWarriorRelic), typeof(LegendaryWarriorRelic), typeof(MythicWarriorRelic) };

    /// <summary>
    /// Counts per common talent type; they add up to 3 + 2 + 2 + 3 + 2 + 2 = 14.
    /// </summary>
    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(DamageUpTalent), 3 },
        { typeof(AttackSpeedUpTalent), 2 },
        { typeof(CritUpTalent), 2 },
        { typeof(HealthUpTalent), 3 },
        { typeof(KnockbackUpTalent), 2 },
        { typeof(ParryUpTalent), 2 }
    };

    /// <summary>
    /// Concat keeps the order and does not drop duplicates, so a type in both lists would appear
    /// twice.
    /// </summary>
    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(BeserkerTalent), typeof(BlademasterTalent), typeof(BladeworkTalent), typeof(BloodlustTalent), typeof(DaggersTalent),
        typeof(FrustrationTalent), typeof(HarshLessonTalent),
        typeof(HoldYourGroundTalent), typeof(KatanasTalent), typeof(KillstreakHunterTalent), typeof(OutplayedTalent),
        typeof(ResistantComboTalent), typeof(SavageComboTalent), typeof(ShortTemperTalent), typeof(SoreLoserTalent),
        typeof(SuperParryUpTalent), typeof(TheImpalerTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(CriticalTimingTalent), typeof(DespairTalent), typeof(ExtraLifeTalent), typeof(GrindstoneTalent),
        typeof(HemomancyTalent), typeof(MyShadowTalent), typeof(SmokinComboTalent), typeof(StoneSkinTalent),
        typeof(SturdySteelTalent), typeof(StylePointsTalent), typeof(SweetComboTalent), typeof(TougheningUpTalent),
        typeof(WorkForHireTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(BruteTalent), typeof(BullseyeTalent), typeof(LiqouriceCollectorTalent), typeof(MegaMushTalent),
        typeof(MountainTalent), typeof(OmnicienceTalent), typeof(OmnipotenceTalent), typeof(OverconfidentTalent),
        typeof(PowerSpikeTalent), typeof(RegularWorkoutTalent), typeof(WellAgedTalent), typeof(WrathTalent)
    }).ToList();

    /// <summary>
    /// Unlike the other rarities, no general list is added, so the warrior's mythic list holds one
    /// type.
    /// </summary>
    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(DivineChainTalent)
    };

    /// <summary>
    /// Eleven ability types available to the warrior.
    /// </summary>
    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(AxeTossAbility), typeof(BladestormAbility), typeof(BloodPactAbility), typeof(EarthquakeAbility),
        typeof(EyesOnThePrizeAbility), typeof(FrenzyAbility), typeof(FrostStrikeAbility),
        typeof(FuryUnleashedAbility), typeof(LightningStrikeAbility), typeof(NatureUnleashedAbility),
        typeof(WarCryAbility)
    };
}
