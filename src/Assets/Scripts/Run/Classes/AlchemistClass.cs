/*
 * Configures the alchemist through PlayerClass overrides: Herbs as its resource, Flask ammo,
 * ability power as its primary stat, and its talent, relic and ability pools. Talent shops appear
 * only when IsThriftStoreChallenge is set. Two static helpers place runes in a lane at a random
 * distance from the player and register them in CombatManager's RunesPerLane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AlchemistClass : PlayerClass
{
    /// <summary>
    /// Together with the maximum below, this bounds the random distance in GetRunePosition before
    /// the forward offset is added.
    /// </summary>
    private const float MINIMUM_RUNE_DISTANCE = 1.5f;
    private const float MAXIMUM_RUNE_DISTANCE = 3.5f;

    public bool IsThriftStoreChallenge;

    protected override int UnlockMasteryRequirement => 12;
    public override bool RotateAmmo => false;
    public override bool HasAbilities => false;
    public override bool HasStrikableAttacks => true;
    /// <summary>
    /// Reads the flag on each access, so setting IsThriftStoreChallenge changes the answer
    /// immediately.
    /// </summary>
    public override bool HasTalentShops => IsThriftStoreChallenge;
    public override Type TalentStructureType => typeof(LongConnectionTalentStructure);
    /// <summary>
    /// Adds GreedyPortalTalent to the base portal types. Each read builds a new list.
    /// </summary>
    public override List<Type> PortalTypes => base.PortalTypes.Concat(new List<Type> { typeof(GreedyPortalTalent) }).ToList();

    // The alchemist's potions cost nothing: its Herbs go to crafting, not casting
    protected override void SetUpCharacterSheet(CharacterSheet character_sheet) => character_sheet.AbsoluteMinimumAbilityCost = 0;

    protected override string AmmoReference => "Flask";
    protected override Type ResourceType => typeof(Herbs);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.AbilityPower };

    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(FlamingLanceGainTalent), typeof(AstralWaveGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(ThesisTalent), typeof(PreparationTalent))
    };

    protected override List<Type> TalentPackageTypes => new List<Type>
    {
        typeof(WaveAbilityPackage), typeof(RunesPackage), typeof(NovaAbilityPackage), typeof(BoltAbilityPackage),
        typeof(LanceAbilityPackage), typeof(AlchemistExperiencePackage), typeof(AlchemistLootPackage),
        typeof(AlchemistOnAbilityUsedPackage), typeof(AlchemistStatusEffectsPackage),
        typeof(AlchemistThrowingWeaponsPackage)
    };

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonAlchemistRelic), typeof(RareAlchemistRelic), typeof(EpicAlchemistRelic), typeof(LegendaryAlchemistRelic), typeof(MythicAlchemistRelic) };

    /// <summary>
    /// The pool size for each common talent. All six are 2.
    /// </summary>
    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(AlchemyTalent), 2 },
        { typeof(ForageTalent), 2 },
        { typeof(CultivateTalent), 2 },
        { typeof(AbilityPowerUpTalent), 2 },
        { typeof(CooldownReductionTalent), 2 },
        { typeof(HealthUpTalent), 2 }
    };

    /// <summary>
    /// The general rare talents followed by the alchemist's own, as a new list on every read.
    /// </summary>
    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(AbundanceTalent), typeof(ChefsHatTalent), typeof(GlacialSigilTalent), typeof(GumballCollectorTalent),
        typeof(GummyBearCollectorTalent), typeof(ScavengeTalent), typeof(InfernalSigilTalent), typeof(PlaceboTalent),
        typeof(PotionCollectorTalent), typeof(PotionsTalent), typeof(RetraceTalent), typeof(RevitaliseTalent),
        typeof(SuperCultivateTalent), typeof(SuperForageTalent), typeof(SuperLifestealUpTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(ArtificerTalent), typeof(ArtisanTalent), typeof(CauldronsTalent), typeof(CommunicationSkillsTalent),
        typeof(GreenFingersTalent), typeof(LinguistTalent), typeof(ReplenishTalent), typeof(ShockingSigilTalent),
        typeof(ThreeOfAKindTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(KingSizeTalent), typeof(LiquimancyTalent), typeof(MaestroTalent), typeof(RecallTalent),
        typeof(RegenerateTalent), typeof(RegularPracticeTalent), typeof(SecretSigilTalent), typeof(StockedPantryTalent)
    }).ToList();

    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(BloomsmithTalent)
    };

    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(PotionBoltAbility)
    };

    public static Vector2 GetRunePosition(Direction direction, float forward_offset)
    {
        // The distance is drawn between 1.5 and 3.5, then forward_offset is added. A draw of 2.0
        // with an offset of 1 places the rune 3 units from the player along the lane's direction
        // vector.
        float distance = UnityEngine.Random.Range(MINIMUM_RUNE_DISTANCE, MAXIMUM_RUNE_DISTANCE) + forward_offset;
        return (Vector2)PlayerPosition + InputManager.DirectionVectors[direction] * distance;
    }

    public static Bullet SpawnRuneRandomlyInDirection(Direction direction, string rune_prefab_reference)
    {
        // The rune is tagged with the rune attack tag and tracked per lane in
        // CombatManager.RunesPerLane. Its position comes from GetRunePosition with no forward
        // offset.
        return SpawnLaneObject(Manager.Get<CombatManager>().RunesPerLane, -1, rune_prefab_reference, RuneGameplayElement.ATTACK_TAG,
            direction, GetRunePosition(direction, 0f), 0);
    }
}
