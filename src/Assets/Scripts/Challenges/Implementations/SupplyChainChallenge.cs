/*
 * Switches the archer's resource to gold and builds the run around bounty talents. Each time a
 * bounty talent procs, the player gains 5 gold. After each night, enemies gain 0.05 more bonus
 * speed ratio. Loadout setup sets the resource type and starting amounts. Run setup flags the
 * archer class, subscribes both handlers, swaps damage-up for cash-out in the common pool, and
 * replaces the rare and epic pools, copying them into the shop pools.
 */
using System.Collections.Generic;

public class SupplyChainChallenge : ChallengeData {
    private const int GOLD_TO_GAIN = 5;
    private const int INITIAL_GOLD = 50;
    private const float SPEED_INCREASE_PER_NIGHT = 0.05f;

    public override string ClassReference => nameof(ArcherClass);
    public override string IconReference => "CashOut";
    public override string SkinReference => typeof(BandanaSkin).ToString();

    public override int MasteryCompletionRequirement => 20;

    protected override List<string> GetPositiveLines() {
        List<string> texts = base.GetPositiveLines();
        texts[0] = string.Format(texts[0], GOLD_TO_GAIN);
        return texts;
    }

    protected override List<string> GetNegativeLines() {
        List<string> texts = base.GetNegativeLines();
        texts[0] = string.Format(texts[0], SPEED_INCREASE_PER_NIGHT * 100);
        return texts;
    }

    public override List<Ability> AddedAbilities => new() { new QuickFireAbility() };

    public override void ApplyLoadoutSettings() {
        base.ApplyLoadoutSettings();

        runManager.CharacterSheet.ResourceType = typeof(Gold);
        runManager.CharacterSheet.InitialResourcePointsOverride = INITIAL_GOLD;
        // A very large maximum, so gold gathered during the run is effectively uncapped.
        runManager.CharacterSheet.InitialMaxResourcePoints = 999999999;
    }

    public override void ApplyRunSettings() {
        base.ApplyRunSettings();

        (runManager.CharacterClass as ArcherClass).IsSupplyChainChallenge = true;
        talentManager.OnTalentProcced.AddListener(OnTalentProcced);
        levelManager.OnNightComplete.AddListener(OnNightComplete);
        // DamageUpTalent leaves the common pool and CashOutTalent enters it with a pool size of 1.
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(DamageUpTalent));
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(CashOutTalent), 1);
        runManager.CharacterClass.RunData.RareTypes = new() {
            typeof(BrutalBountyTalent), typeof(SanguineBountyTalent), typeof(SavageBountyTalent),
            typeof(InsideScoopTalent), typeof(EnergyCollectorTalent), typeof(SparkQuiverTalent),
            typeof(GumballCollectorTalent)
        };

        // The shop lists are appended to, not replaced, so they keep their existing entries; this
        // runs after the rare pool is reassigned, so the new types are the ones copied.
        runManager.CharacterClass.RunData.ShopRareTypes.AddRange(runManager.CharacterClass.RunData.RareTypes);
        runManager.CharacterClass.RunData.EpicTypes = new() {
            typeof(BountifulBountyTalent), typeof(HoleInOneTalent), typeof(ExtraLifeTalent),
            typeof(InvokedWeaponTalent), typeof(ThirdHitTalent), typeof(VortechGeneratorTalent),
            typeof(GrindstoneTalent), typeof(CriticalTimingTalent)
        };

        runManager.CharacterClass.RunData.ShopEpicTypes.AddRange(runManager.CharacterClass.RunData.EpicTypes);
    }

    private void OnTalentProcced(Talent talent) {
        // Any talent deriving from BountyTalent counts; other procs give no gold.
        if (talent is BountyTalent) {
            runManager.PlayerInstance.GainResource(GOLD_TO_GAIN);
        }
    }

    private void OnNightComplete() {
        // The increase accumulates, so after three nights the ratio is 0.15 higher than at the
        // start.
        levelManager.CurrentEnemyBonusSpeedRatio += SPEED_INCREASE_PER_NIGHT;
    }
}
