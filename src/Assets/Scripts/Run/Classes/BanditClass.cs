/*
 * Configures the bandit: gold as an uncapped resource, a 6-shot clip with reload, base luck, and
 * its shop-heavy talent, relic and ability pools. Talent shops are always on.
 * ApplyModeSpecificModifications wires three listeners around a static flag so that Wraithflare
 * can add Burning to the shots a ghost pistol fires. The ghost pistol helpers spawn orbiting,
 * max-piercing pistols and report them through Run's ghost pistol events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BanditClass : PlayerClass
{
    private const string GHOST_PISTOL_PREFAB_REFERENCE = "GhostPistol";
    /// <summary>
    /// Copied onto the character sheet in SetUpCharacterSheet, together with the reload time below.
    /// </summary>
    private const int SHOTS_PER_CLIP = 6;
    private const float RELOAD_TIME = 2f;
    private const float BASE_LUCK = 0.25f; // a Gold Coin from one kill in four: a 5-gold shop talent after a few kills, a 50-gold talent after a night or two

    /// <summary>
    /// Shared by the listeners below. OnGhostPistolFired sets it, OnAnyBasicAttackComplete clears
    /// it, and any basic attack made while it is set counts as fired by a ghost pistol.
    /// </summary>
    private static bool ghostPistolFiring;

    protected override int UnlockMasteryRequirement => 9;
    /// <summary>
    /// Unlike the archer and alchemist, the bandit needs no challenge flag to get talent shops.
    /// </summary>
    public override bool HasTalentShops => true;

    protected override void SetUpCharacterSheet(CharacterSheet character_sheet)
    {
        character_sheet.ShotsPerClip = SHOTS_PER_CLIP;
        character_sheet.RawReloadTime = RELOAD_TIME;
        character_sheet.InitialMaxResourcePoints = Gold.MAXIMUM_GOLD; // gold is not capped (50-gold talents, shops)
        character_sheet.Luck = BASE_LUCK; // LootManager drops Gold Coins from kills only on luck
    }

    protected override string AmmoReference => "PistolBullet";
    protected override Type ResourceType => typeof(Gold);
    protected override List<CombatStat> ClassPrimaryStats => new List<CombatStat> { CombatStat.ReloadTime, CombatStat.ShotsPerBasicAttack };

    protected override List<ClassTraitBlock> TraitBlocks => new List<ClassTraitBlock>
    {
        new ClassTraitBlock(typeof(CoinFlipGainTalent), typeof(VanishingPowderGainTalent)),
        AbilityUpgradeBlock,
        new ClassTraitBlock(typeof(RapidHandsTalent), typeof(NotoriousSpreeTalent))
    };

    protected override List<Type> TalentPackageTypes => new List<Type>
    {
        typeof(ShopItemsPackage), typeof(LuckPackage), typeof(SecondSpreePackage), typeof(BanditAbilitiesPackage),
        typeof(SpreePackage), typeof(BanditComboPackage), typeof(BanditCritPackage), typeof(ShopUpgradePackage),
        typeof(RoundsPackage), typeof(ConfusedPackage)
    };

    protected override List<Type> RelicTypes => new List<Type> { typeof(CommonBanditRelic), typeof(RareBanditRelic), typeof(EpicBanditRelic), typeof(LegendaryBanditRelic), typeof(MythicBanditRelic) };

    public override Dictionary<Type, int> PoolSizeByCommonTalent => new Dictionary<Type, int>
    {
        { typeof(DamageUpTalent), 3 },
        { typeof(CritUpTalent), 2 },
        { typeof(LuckUpTalent), 2 },
        { typeof(ReloadSpeedUpTalent), 2 },
        { typeof(HealthUpTalent), 2 },
        { typeof(SideHustleTalent), 1 },
        { typeof(ExperienceTomeTalent), 1 },
        { typeof(CashOutTalent), 1 }
    };

    public override List<Type> BaseRareTalents => GeneralRareTalents.Concat(new List<Type>
    {
        typeof(BargainHuntTalent), typeof(BigBlindTalent), typeof(BigShotTalent), typeof(BigSpenderTalent), typeof(BladedRoundsTalent),
        typeof(DeepPocketsTalent), typeof(DexterousComboTalent), typeof(DiversifyTalent), typeof(DividendTalent), typeof(FireworkRoundsTalent),
        typeof(HaggleTalent), typeof(HealingHandsTalent), typeof(KnawledgeTalent), typeof(QuickHandsTalent), typeof(SnipingSpreeTalent),
        typeof(SpreadShotTalent), typeof(SuperReloadSpeedUpTalent)
    }).ToList();

    public override List<Type> BaseEpicTalents => GeneralEpicTalents.Concat(new List<Type>
    {
        typeof(BlackFridayTalent), typeof(BloodyHandsTalent), typeof(ExpertiseTalent), typeof(GoldenShotTalent), typeof(JazzHandsTalent),
        typeof(LightningRoundsTalent), typeof(MarketResearchTalent), typeof(MarketingTalent),
        typeof(NewHotnessTalent), typeof(PromotionTalent), typeof(RollWithItTalent), typeof(SavageSpreeTalent),
        typeof(TaxationTalent)
    }).ToList();

    public override List<Type> BaseLegendaryTalents => GeneralLegendaryTalents.Concat(new List<Type>
    {
        typeof(BoomaroundsTalent), typeof(CashBackTalent), typeof(DiamondRoundsTalent), typeof(ExecutiveBonusTalent),
        typeof(HotShotTalent), typeof(InsiderTradingTalent), typeof(MonopolyTalent), typeof(ProdigyTalent), typeof(RegularPatronTalent)
    }).ToList();

    public override List<Type> BaseMythicTalents => new List<Type>
    {
        typeof(WheelOfFortuneTalent)
    };

    public override List<Type> BaseAbilities => new List<Type>
    {
        typeof(BottomsUpAbility), typeof(CoinFlipAbility), typeof(ExcavateAbility), typeof(FaultyShrinkRayAbility),
        typeof(MarketSurgeAbility), typeof(MiningOperationAbility), typeof(PistolsAtDawnAbility),
        typeof(PowderKegAbility), typeof(QuickDrawAbility), typeof(VanishingPowderAbility)
    };

    // With Wraithflare the basic attacks a ghost pistol fires apply Burning (it raises OnGhostPistolFired just before them)
    public override void ApplyModeSpecificModifications(GameMode game_mode)
    {
        // This ordering relies on OnGhostPistolFired being raised before the pistol's basic
        // attacks, so the flag is already set when OnBasicAttack runs for them.
        Run.OnGhostPistolFired.AddListener(() => ghostPistolFiring = true);
        Run.PlayerInstance.OnAnyBasicAttackComplete.AddListener(() => ghostPistolFiring = false);
        Run.PlayerInstance.OnBasicAttack.AddListener(shot =>
        {
            // Wraithflare is checked when each shot fires, so gaining it mid-run affects the next
            // ghost pistol volley.
            if (ghostPistolFiring && Run.CharacterSheet.HasWraithflare)
            {
                // Each unit the shot damages gets an attempt at a new BurningStatusEffect.
                shot.OnUnitDamaged.AddListener((attack, unit) => ((EnemyUnit)unit).TryAddStatusEffect(new BurningStatusEffect()));
            }
        });
    }

    // A ghost pistol circles the player and fires a basic attack in each lane it passes, its ammo's worth, then vanishes
    public static void CreateGhostPistol(Direction direction)
    {
        CharacterSheet sheet = Run.CharacterSheet;
        // Range and speed come from the current character sheet, and the damage argument is 0.
        Bullet ghost_pistol = FireClassProjectile(GHOST_PISTOL_PREFAB_REFERENCE, GhostPistolGameplayElement.ATTACK_TAG, direction, PlayerPosition,
            sheet.Range, sheet.ProjectileSpeed, 0);

        if (ghost_pistol != null)
        {
            ghost_pistol.EnableMaxPiercing();
            OrbitalMovementStyle.ApplyMovementStyleToBullet(ghost_pistol).SetAsGhostPistol();
            // When the pistol is destroyed, the event is forwarded to Run.OnGhostPistolDied.
            // OnGhostPistolAdded fires only for pistols that actually spawned.
            ghost_pistol.OnAttackDestroyedLate.AddListener(Run.OnGhostPistolDied.Invoke);
            Run.OnGhostPistolAdded.Invoke(ghost_pistol);
        }
    }

    public static void CreateGhostPistolGroup(int count, Direction direction)
    {
        // Every pistol in the group starts in the same lane. A count of zero or less creates none.
        for (int i = 0; i < count; i++)
        {
            CreateGhostPistol(direction);
        }
    }

    /// <summary>
    /// Uses the lane the player is currently pointing at.
    /// </summary>
    public static void CreateGhostPistolInCurrentDirection() => CreateGhostPistol(Manager.Get<InputManager>().CurrentInputDirection);
}
