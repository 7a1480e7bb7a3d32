/*
 * Turns an Alchemist run into a gold economy: the resource becomes Gold, starting at 25 with a
 * very large cap, and the black-market and thrift-store flags are set. The class's common, rare,
 * epic and legendary talent pools are edited, the shop's rare list is rebuilt from the edited rare
 * list, and the ability pool is replaced outright. Shop settings always offer abilities, never
 * epics, show unaffordable talents and allow a minimum ability cost of 0. Every ability, present
 * at loadout or gained later, is given a fixed 15 charges with forced charge use and a cost
 * reduction of 100.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThriftStoreChallenge : ChallengeData
{
    private const int ABILITY_CHARGES = 15;
    private const int INITIAL_GOLD = 25;

    public override string ClassReference => "AlchemistClass";
    public override string IconReference => "BlackFriday";
    protected override Talent GenerateChallengeRewardTalent()
    {
        return new RecallTalent();
    }
    public override int MasteryCompletionRequirement => 20;
    protected override List<string> GetNeutralLines()
    {
        List<string> lines = base.GetNeutralLines();
        // Fills the {0} placeholder in the third neutral line with the charge count, so the base
        // list must have at least three lines.
        lines[2] = string.Format(lines[2], ABILITY_CHARGES);
        return lines;
    }
    public override List<Ability> AddedAbilities => new List<Ability>
    {
        new PotionBoltAbility()
    };
    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        // Gold replaces the class resource, with 25 at the start.
        runManager.CharacterSheet.ResourceType = typeof(Gold);
        runManager.CharacterSheet.InitialResourcePointsOverride = INITIAL_GOLD;
        runManager.CharacterSheet.InitialMaxResourcePoints = 999999999;
        runManager.CharacterSheet.IsBlackMarketChallenge = true;

        (runManager.CharacterClass as AlchemistClass).IsThriftStoreChallenge = true;
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(CultivateTalent));
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(ForageTalent));
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(AlchemyTalent));
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(CashOutTalent), 1);
        runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(LooseChangeTalent), 3);

        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(ChefsHatTalent));
        runManager.CharacterClass.RunData.RareTypes.Remove(typeof(AbundanceTalent));
        runManager.CharacterClass.RunData.RareTypes.Add(typeof(CorruptedSigilTalent));
        runManager.CharacterClass.RunData.RareTypes.Add(typeof(BurningKnowledgeTalent));
        // Rebuilt after the rare-pool edits so that shop rares match the edited RareTypes exactly;
        // moving it above those edits would copy the unedited list.
        runManager.CharacterClass.RunData.ShopRareTypes.Clear();
        runManager.CharacterClass.RunData.ShopRareTypes.AddRange(runManager.CharacterClass.RunData.RareTypes);

        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(TheOneRingTalent));
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(ThreeOfAKindTalent));
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(ArtisanTalent));
        runManager.CharacterClass.RunData.EpicTypes.Remove(typeof(GreenFingersTalent));
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(TranslationTalent));
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(FlowersTalent));
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(RefreshingSigilTalent));

        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(LiquimancyTalent));
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(KingSizeTalent));
        runManager.CharacterClass.RunData.LegendaryTypes.Remove(typeof(StockedPantryTalent));

        // Replaces the ability pool wholesale rather than editing it.
        runManager.CharacterClass.RunData.AbilityTypes = new List<Type>
        {
            typeof(FireballAbility),
            typeof(TornadoAbility),
            typeof(AxeTossAbility),
            typeof(SummonLilBlobAbility),
            typeof(QuickFireAbility),
            typeof(MinesAbility),
            typeof(CoinFlipAbility),
            typeof(VanishingPowderAbility),
            typeof(QuickFireAbility),
            typeof(FrostNovaAbility),
            typeof(LightningStrikeAbility),
            typeof(MagicMissilesAbility),
            typeof(CosmicLanceAbility),
            typeof(EarthquakeAbility),
            typeof(SummonGooglyAbility),
            typeof(SummonMegaBlobAbility),
            typeof(SummonGoodBoyAbility),
            typeof(InfestationAbility),
            typeof(PowderKegAbility),
            typeof(BottomsUpAbility),
            typeof(ExcavateAbility),
        };


        // A probability of 1 for abilities and 0 for epics.
        runManager.CharacterSheet.ShopAbilityProbability = 1f;
        runManager.CharacterSheet.ShopEpicProbability = 0f;
        runManager.CharacterSheet.CanShowNonAffordableTalents = true;
        runManager.CharacterSheet.AbsoluteMinimumAbilityCost = 0;

        // Covers abilities already in the loadout; the listener added below handles ones gained
        // later and is never removed in this class, so every later ability is overridden too.
        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            OverrideChargesForAbility(runManager.CharacterSheet.AbilityList[i]);
        }

        runManager.OnAbilityGained.AddListener(OnAbilityGained);
    }

    private void OnAbilityGained(Ability ability)
    {
        OverrideChargesForAbility(ability);
    }

    /// <summary>
    /// The cap is set to 15 before ResetCharges, so the reset works against the new cap. A
    /// CostReduction of 100 goes with the 0 minimum ability cost set above.
    /// </summary>
    private void OverrideChargesForAbility(Ability ability)
    {
        ability.OverrideCharges(ABILITY_CHARGES);
        ability.ForceUseCharges = true;
        ability.ResetCharges();
        ability.CostReduction = 100;
    }
}
