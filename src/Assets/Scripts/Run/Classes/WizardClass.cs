/*
 * Configures the wizard for the PlayerClass base in the same way as the warrior, and adds static
 * helpers that fire elemental sprites. SummonElementalSpriteInDirection reads the run's character
 * sheet for speed, size, piercing and element settings and fires the sprite from the player's
 * position. It then hooks the sprite's damage event so that each enemy it hits gets status effects
 * built from elementalStatusEffects. The two random helpers only choose a direction and call it,
 * once or count times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WizardClass : PlayerClass
{
    /// <summary>
    /// Prefab reference of the sprite projectile; GameAssets builds a plain prefab under this name.
    /// </summary>
    private const string ELEMENTAL_SPRITE_PREFAB_REFERENCE = "ElementalSprite";
    private const float ELEMENTAL_SPRITE_RANGE = 12f;

    /// <summary>
    /// Factories rather than shared instances: each call yields a new effect, so every damaged
    /// enemy gets its own status effect object.
    /// </summary>
    private static readonly Func<StatusEffect>[] elementalStatusEffects =
    {
        () => new BurningStatusEffect(), () => new FrostbiteStatusEffect(), () => new ShockedStatusEffect(), () => new WoundedStatusEffect()
    };

    public override bool RotateAmmo => false;
    public override Type TalentStructureType => typeof(LongConnectionTalentStructure);
    /// <summary>
    /// The base portals plus one wizard-only portal talent, appended last.
    /// </summary>
    public override List<Type> PortalTypes => base.PortalTypes.Concat(new List<Type> { typeof(CrystalizedPortalTalent) }).ToList();

    /// <summary>
    /// GameAssets lists MagicOrb among its ammo prefabs, and those get a Bullet component.
    /// </summary>
    protected override string AmmoReference => "MagicOrb";
    protected override Type ResourceType => typeof(Mana);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.AbilityPower, CombatStat.CooldownReduction, CombatStat.OrbCount, CombatStat.OrbDamage, CombatStat.ResourceRegeneration };

    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(FireballGainTalent), typeof(TornadoGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(EvilSchemeTalent), typeof(RestoreTalent))
    };

    protected override List<Type> TalentPackageTypes => new List<Type>
    {
        typeof(AbilityCritsPackage), typeof(BurningPackage), typeof(ShockedPackage), typeof(ElectronPackage),
        typeof(ElementalSpritePackage), typeof(PowerHungryPackage), typeof(LotsOfAbilitiesPackage),
        typeof(IntellectualPackage), typeof(FrostbitePackage), typeof(ScientificMethodPackage)
    };

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonWizardRelic), typeof(RareWizardRelic), typeof(EpicWizardRelic), typeof(LegendaryWizardRelic), typeof(MythicWizardRelic) };

    /// <summary>
    /// Seven entries that add up to 3 + 2 + 2 + 2 + 2 + 2 + 1 = 14, the same total as the
    /// warrior's.
    /// </summary>
    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(AbilityPowerUpTalent), 3 },
        { typeof(CooldownReductionTalent), 2 },
        { typeof(MPRegenRateTalent), 2 },
        { typeof(MaximumMPTalent), 2 },
        { typeof(ExperienceUpTalent), 2 },
        { typeof(HealthUpTalent), 2 },
        { typeof(AttackSpeedUpTalent), 1 }
    };

    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(AdeptTalent), typeof(ArcaneOrbTalent), typeof(ArcaneWandTalent), typeof(ArcaneWisdomTalent), typeof(AstuteTalent),
        typeof(BracingKnowledgeTalent), typeof(CitationTalent), typeof(DorbleUpTalent), typeof(EfficacyTalent),
        typeof(EtherealKnowledgeTalent), typeof(GoldenStampTalent), typeof(MagicalHatTalent),
        typeof(StraightFlushTalent), typeof(SuperExperienceUpTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(DazzlingKnowledgeTalent), typeof(ElementalistTalent), typeof(EvocationTalent),
        typeof(FullHouseTalent), typeof(GlacialOrbsTalent), typeof(SuperEffectiveTalent), typeof(VisionUpTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(BlazingOrbsTalent), typeof(EldarTalent), typeof(MasterfulHatTalent), typeof(RegularUpdateTalent),
        typeof(SecretIngredientTalent), typeof(TheTwoRingTalent), typeof(TimeDilationTalent)
    }).ToList();

    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(RoyalOrbTalent)
    };

    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(CosmicLanceAbility), typeof(FireballAbility), typeof(FrostNovaAbility), typeof(HealingPotionAbility),
        typeof(KnowledgeIsPowerAbility), typeof(LightningBoltAbility), typeof(MagicMissilesAbility),
        typeof(OrbReversalAbility), typeof(RingTheoryAbility), typeof(TornadoAbility)
    };

    /// <summary>
    /// Speed is the sheet's ProjectileSpeed times ElementalSpriteSpeedRatio, for example 10 × 0.5 =
    /// 5; damage comes from a fresh ElementalSpriteGameplayElement.
    /// </summary>
    public static void SummonElementalSpriteInDirection(Direction direction)
    {
        CharacterSheet sheet = Run.CharacterSheet;
        Bullet sprite = FireClassProjectile(ELEMENTAL_SPRITE_PREFAB_REFERENCE, ElementalSpriteGameplayElement.ATTACK_TAG, direction, PlayerPosition,
            ELEMENTAL_SPRITE_RANGE, sheet.ProjectileSpeed * sheet.ElementalSpriteSpeedRatio, new ElementalSpriteGameplayElement().Damage);

        // A sprite applies a random element's status to the enemies it hits, or all four with ElementalsProcAllElements
        if (sprite != null)
        {
            // Size and extra hits are read from the sheet at summon time, so later changes to the
            // sheet do not reach sprites already in flight.
            sprite.SetSizeOverride(sheet.ElementalSpriteSizeRatio);
            sprite.SetPiercing(sheet.ElementalSpriteAdditionalHits);
            // The element is picked once per sprite, so one sprite applies the same element to
            // every enemy it hits; Range with ints excludes the upper bound, giving indices 0 to
            // 3.
            Func<StatusEffect>[] elements = sheet.ElementalsProcAllElements ? elementalStatusEffects
                : new[] { elementalStatusEffects[UnityEngine.Random.Range(0, elementalStatusEffects.Length)] };
            // Each hit calls every chosen factory anew; with all elements on, one hit tries to add
            // four effects, one per element.
            sprite.OnUnitDamaged.AddListener((attack, unit) => Array.ForEach(elements, element => ((EnemyUnit)unit).TryAddStatusEffect(element())));
        }
    }

    /// <summary>
    /// Each call picks its own direction and, unless all elements are on, its own element.
    /// </summary>
    public static void SummonRandomElementalSpriteInRandomDirection() => SummonElementalSpriteInDirection(InputManager.GetRandomDirection());

    public static void SummonRandomElementalSpritesInRandomDirection(int count)
    {
        // A count of zero or less summons nothing.
        for (int i = 0; i < count; i++)
        {
            SummonRandomElementalSpriteInRandomDirection();
        }
    }
}
