/*
 * Holds the shop's current offer of talents and handles rerolling, locking and buying, paid from
 * the run's resource. Reset and UseReroll both call GenerateTalents. It saves the outgoing offer
 * into previousTalents and keeps every locked slot. It fills each other slot with a new talent:
 * GetTalentRarity rolls the rarity, and GetRandomUniqueTalentTypeForRarity picks a type not
 * already offered or recently seen. Buying leaves a null in that slot, so Talents keeps one entry
 * per slot until the next regeneration, and raises the shop cost multiplier. Reroll cost grows
 * with RerollsUsed past the free rerolls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TalentShopContents
{
    public List<Talent> Talents = new List<Talent>();
    /// <summary>
    /// One entry per shop slot, indexed like Talents; a non-null entry is copied back into the same
    /// slot each time the offer is regenerated.
    /// </summary>
    Talent[] LockedTalents;

    private RunManager runManager;
    private TalentManager talentManager;
    /// <summary>
    /// The previous offer plus anything bought since; types found here are rejected when picking
    /// new talents, so a reroll avoids showing the same types again.
    /// </summary>
    private List<Talent> previousTalents = new List<Talent>();

    public bool CanReroll
    {
        get
        {
            return runManager.PlayerInstance.Resource.CurrentValue >= GetRerollCost();
        }
    }

    public int RerollsUsed
    {
        get;
        private set;
    }

    /// <summary>
    /// Bought slots are set to null rather than removed, so the shop is empty only once every slot
    /// is null; an empty list also counts as empty.
    /// </summary>
    public bool ShopIsEmpty
    {
        get
        {
            for (int i = 0; i < Talents.Count; i++)
            {
                if (Talents[i] != null)
                    return false;
            }
            return true;
        }
    }

    public TalentShopContents()
    {
        runManager = Manager.Get<RunManager>();
        talentManager = Manager.Get<TalentManager>();
    }

    void GenerateTalents()
    {
        // Snapshot the outgoing offer before clearing it, so the uniqueness check in
        // GetRandomUniqueTalentTypeForRarity can avoid repeating it.
        previousTalents.Clear();
        previousTalents.AddRange(Talents);
        Talents.Clear();

        // Resize when TalentsPerShop has changed, so the loop below can index LockedTalents for
        // every slot.
        if (LockedTalents == null || LockedTalents.Length != runManager.CharacterSheet.TalentsPerShop)
            RegenerateLockedTalents();

        // Caps abilities at four in total, e.g. with 3 already in AbilityList only one ability
        // talent can appear in this offer, after which canGenerateAbility becomes false.
        int numAbilityTalentsToGenerateAtMost = 4 - runManager.CharacterSheet.AbilityList.Count;
        bool canGenerateAbility = numAbilityTalentsToGenerateAtMost > 0;

        for (int i = 0; i < runManager.CharacterSheet.TalentsPerShop; i++)
        {
            // A locked talent keeps its slot index, so a lock in slot 2 reappears in slot 2.
            if (LockedTalents[i] != null)
            {
                Talents.Add(LockedTalents[i]);
            }
            else
            {
                var talent = GetRandomTalent(canGenerateAbility);
                if (talent.IsAbilityTalent)
                {
                    numAbilityTalentsToGenerateAtMost--;
                    canGenerateAbility = numAbilityTalentsToGenerateAtMost > 0;
                }

                talent.IsShopOrCraftingTalent = true;
                Talents.Add(talent);
            }
        }
    }

    void RegenerateLockedTalents()
    {
        if (LockedTalents == null)
        {
            // A first allocation starts with every slot unlocked.
            LockedTalents = new Talent[runManager.CharacterSheet.TalentsPerShop];
            return;
        }

        // Existing locks keep their indices in the array sized to the new slot count.
        var temp = new Talent[runManager.CharacterSheet.TalentsPerShop];
        for (int i = 0; i < LockedTalents.Length; i++)
        {
            temp[i] = LockedTalents[i];
        }

        LockedTalents = temp;
    }

    /// <summary>
    /// The slot is found by IndexOf, so the talent must currently be in Talents.
    /// </summary>
    public void LockTalent(Talent talent)
    {
        int index = Talents.IndexOf(talent);
        LockedTalents[index] = Talents[index];
    }

    public void UnlockTalent(Talent talent)
    {
        int index = Talents.IndexOf(talent);
        LockedTalents[index] = null;
    }

    void GenerateTalentReplacement(Talent talent)
    {
        int index = Talents.IndexOf(talent);

        if (index < 0)
            Debug.LogError("Trying to replace a talent that didn't appear in the shop in the first place!");
    }

    /// <summary>
    /// Draws one uniform value in [0,1] and subtracts each eligible tier's probability in order:
    /// legendary, ability, epic, rare. It returns the first tier that brings it to zero or below,
    /// else Common. A tier is eligible only if the player can afford it or
    /// CanShowNonAffordableTalents is set. Example: rand 0.3, legendary 0.05, abilities off, epic
    /// 0.2, rare 0.1 gives 0.25, then 0.05, then -0.05, so Rare.
    /// </summary>
    TalentRarity GetTalentRarity(bool can_be_ability, out bool is_ability)
    {
        float rand = UnityEngine.Random.value;
        is_ability = false;

        int playerTaroCardsLeft = runManager.PlayerInstance.Resource.CurrentValue;

        // Get a random legendary talent
        if (runManager.CharacterClass.CanGetRandomLegendary)
        {
            if (runManager.CharacterSheet.CanShowNonAffordableTalents || playerTaroCardsLeft >= runManager.CharacterSheet.GetShopLegendaryCost())
            {
                rand -= runManager.CharacterSheet.ShopLegendaryProbability;

                if (rand <= 0.0f)
                {
                    return TalentRarity.Legendary;
                }
            }
        }

        // Get a random ability talent
        if (can_be_ability)
        {
            if (runManager.CharacterSheet.CanShowNonAffordableTalents || playerTaroCardsLeft >= runManager.CharacterSheet.GetShopAbilityCost())
            {
                if (runManager.CharacterSheet.AbilityList.Count < 4)
                {
                    rand -= runManager.CharacterSheet.ShopAbilityProbability;
                    if (rand <= 0.0f)
                    {
                        // Ability talents come back as Rare with is_ability set, so callers must
                        // read the flag rather than the rarity.
                        is_ability = true;
                        return TalentRarity.Rare;
                    }
                }
            }
        }

        // Get a random...
        // ...epic talent
        if (runManager.CharacterSheet.CanShowNonAffordableTalents || playerTaroCardsLeft >= runManager.CharacterSheet.GetShopEpicCost())
        {
            rand -= runManager.CharacterSheet.ShopEpicProbability;

            if (rand <= 0.0f)
            {
                return TalentRarity.Epic;
            }
        }

        // ...rare talent
        if (runManager.CharacterSheet.CanShowNonAffordableTalents || playerTaroCardsLeft >= runManager.CharacterSheet.GetShopRareCost())
        {
            rand -= runManager.CharacterSheet.ShopRareProbability;
            if (rand <= 0.0f)
            {
                return TalentRarity.Rare;
            }
        }

        // Get a random common talent (default)
        return TalentRarity.Common;
    }

    Talent GetRandomTalent(bool can_generate_abilities)
    {
        bool is_ability;
        var rarity = GetTalentRarity(can_generate_abilities, out is_ability);

        // The type is instantiated by reflection, so every talent type drawn here needs a public
        // parameterless constructor.
        var talent = (Talent) Activator.CreateInstance(GetRandomUniqueTalentTypeForRarity(rarity, is_ability));
        talent.Initialise(-1);

        return talent;
    }

    /// <summary>
    /// Redraws a type until the local check passes or 101 draws have been made. The first check
    /// always fails because current_type starts null. Once the draws run out, the last drawn type
    /// is returned even if it failed the check.
    /// </summary>
    Type GetRandomUniqueTalentTypeForRarity(TalentRarity rarity, bool is_ability)
    {
        int tryCount = 0;

        Type current_type = null;

        bool IsValidTalentType()
        {
            if (current_type == null)
                return false;   // early out

            // if it's the Cashout talent, get a new type
            if (current_type == typeof(CashOutTalent))
                return false;

            if (current_type == typeof(LooseChangeTalent))
                return false;

            // The ability-gain type skips the duplicate checks below, so several slots in one
            // offer may hold it.
            if (current_type == talentManager.AbilityGainTalentType)
                return true;

            if (Talents.Exists(t =>
            {
                return t.GetType() == current_type;
            }))
                return false;

            if (previousTalents.Exists(t =>
            {
                // previousTalents can hold nulls copied from bought slots, hence the null test
                // here.
                return t != null && t.GetType() == current_type;
            })) return false;

            return true;
        }

        while (tryCount <= 100 && !IsValidTalentType())
        {
            current_type = is_ability ? talentManager.AbilityGainTalentType : runManager.CharacterClass.GetRandomTalentType(rarity, true, true);
            tryCount++;
        }
        
        return current_type;
    }

    public void BuyTalent(Talent talent)
    {
        // The price is charged before ShopCostMultiplier is raised below.
        runManager.PlayerInstance.UseResource(GetCostForTalent(talent));
        runManager.AddTalentForFree(talent);
        runManager.OnTalentLearntFromShop.Invoke(talent);

        // Each bought type's name is recorded once in UniqueShopTalents.
        var talentType = talent.GetType().ToString();
        if (!talentManager.UniqueShopTalents.Contains(talentType))
        {
            talentManager.UniqueShopTalents.Add(talentType);
        }

        previousTalents.Add(talent);

        int index = Talents.IndexOf(talent);
        // Unlock before nulling the slot, since UnlockTalent finds the slot through IndexOf on
        // Talents.
        UnlockTalent(talent);
        Talents[index] = null;
        // Each purchase multiplies by 1.1, e.g. 1.0 becomes 1.1 and then 1.21 after two buys.
        runManager.CharacterSheet.ShopCostMultiplier *= 1.1f;

        runManager.OnTalentRemovedFromShop.Invoke(talent);
    }

    public void UseReroll(bool pay_cost = true)
    {
        if (pay_cost)
        {
            runManager.PlayerInstance.UseResource(GetRerollCost());
        }
        RerollsUsed++;

        // Listeners get OnShopRerolled before the offer is replaced and OnShopRerollComplete after
        // it.
        runManager.OnShopRerolled.Invoke();
        GenerateTalents();
        runManager.OnShopRerollComplete.Invoke();
    }

    public void RefundReroll()
    {
        // Only the counter goes back; no resource is returned here.
        RerollsUsed--;
    }

    public bool GetTalentIsLocked(Talent talent)
    {
        return LockedTalents.Contains(talent);
    }

    public int GetCostForTalent(Talent talent)
    {
        // With HasInsiderTrading every talent is free until the first reroll, even a reroll made
        // with pay_cost false.
        if (runManager.CharacterSheet.HasInsiderTrading && RerollsUsed <= 0)
        {
            return 0;
        }


        if (talent.IsAbilityTalent) return runManager.CharacterSheet.GetShopAbilityCost();

        switch (talent.Rarity)
        {
            case TalentRarity.Common: return runManager.CharacterSheet.GetShopCommonCost();
            case TalentRarity.Rare: return runManager.CharacterSheet.GetShopRareCost();
            case TalentRarity.Epic: return runManager.CharacterSheet.GetShopEpicCost();
            case TalentRarity.Legendary: return runManager.CharacterSheet.GetShopLegendaryCost();
            default: return runManager.CharacterSheet.GetShopCommonCost();
        }
    }

    public int GetRerollCost()
    {
        // Example: with 2 free rerolls and 4 used, num_rerolls is 2 and the cost is round(5 ×
        // 1.5²) = round(11.25) = 11; with exactly 2 used it is 5, and with fewer it is 0.
        int num_rerolls = RerollsUsed - runManager.CharacterSheet.FreeRerollsPerShop;

        if (num_rerolls < 0)
            return 0;
        
        return Mathf.RoundToInt(5 * Mathf.Pow(1.5f, num_rerolls));
    }

    public void Reset()
    {
        // Locks survive a reset because GenerateTalents keeps LockedTalents.
        RerollsUsed = 0;

        GenerateTalents();
    }
}
