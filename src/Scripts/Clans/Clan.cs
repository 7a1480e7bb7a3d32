/*
 * Base for clans that turn donated trophies into reputation and hand out a pre-drawn list of
 * talent rewards as reputation levels rise. Initialise fetches the run and talent managers,
 * listens for clan-reward events and fills TalentRewards through GenerateTalentRewards, which
 * draws a type per slot via GetReward from lazily built pools of unlocked talents. DonateTrophy
 * spends one trophy for 100 reputation, then UpdateRewards grants, for free, each reward the new
 * level has reached. Subclasses supply the per-tier type lists and may change the slot layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class Clan
{
    public string ClanName => Manager.Get<LocalizationManager>().GetLocalizedValue("General-Clan-"+GetType().Name);

    /// <summary>
    /// Pre-drawn rewards in grant order; index i is granted on reaching reputation level i+1.
    /// </summary>
    public List<Talent> TalentRewards = new List<Talent>();
    public int TalentsGranted;
    public int CurrentReputation;

    private const int BASE_REPUTATION_PER_TROPHIES = 100;

    private RunManager runManager;
    private TalentManager talentManager;

    
    public virtual bool ActiveByDefault => true;

    /// <summary>
    /// Per-level requirements, not cumulative: reaching level 3 takes 100+200+300 = 600 reputation,
    /// and all ten levels take 9800.
    /// </summary>
    public List<int> ExperienceRequirements = new List<int> { BASE_REPUTATION_PER_TROPHIES, 200, 300, 400, 500, 800, 1100, 1400, 2000, 3000 };

    public bool HasGrantedAllRewards => TalentsGranted == TalentRewards.Count;

    /// <summary>
    /// Pools of unlocked talent instances per tier; draws remove from them so one clan's rewards do
    /// not repeat a type while a pool lasts.
    /// </summary>
    private List<Talent> validRareTalents = new List<Talent>();
    private List<Talent> validEpicTalents = new List<Talent>();
    private List<Talent> validLegendaryTalents = new List<Talent>();

    public abstract List<Type> RareTalentTypes { get; }

    public abstract List<Type> EpicTalentTypes { get; }

    public abstract List<Type> LegendaryTalentTypes { get; }

    public abstract List<Type> AbilityTypes { get; }

    /// <summary>
    /// Managers are fetched before GenerateTalentRewards because it uses talentManager for ability
    /// slots and runManager in its fallback.
    /// </summary>
    public void Initialise()
    {
        runManager = Manager.Get<RunManager>();
        runManager.OnClanRewarded.AddListener(OnClanRewarded);
        talentManager = Manager.Get<TalentManager>();
        TalentRewards = GenerateTalentRewards();
    }

    /// <summary>
    /// Returns true only when the donation grants at least one new reward; with all rewards granted
    /// or no trophies left it returns false and spends nothing.
    /// </summary>
    public bool DonateTrophy()
    {
        if(HasGrantedAllRewards)
        {
            Debug.LogError("Trying to Donate Trophy when all rewards are unlocked");
            return false;
        }

        Resource trophies = runManager.PlayerInstance.Resource;
        if(trophies.CurrentValue <= 0) { return false; }

        trophies.ChangeCurrentResource(-1);
        int gained = GetReputationForTrophy();
        CurrentReputation += gained;

        return UpdateRewards();
    }

    /// <summary>
    /// Grants rewards from index TalentsGranted up to, but not including, the current level, so the
    /// granted count always catches up with the level.
    /// </summary>
    private bool UpdateRewards()
    {
        if(TalentsGranted == TalentRewards.Count) { return false; }

        int reputation = GetCurrentReputationLevel(out int overflow);
        bool granted_new_rewards = false;
        
        // Relies on the level never exceeding TalentRewards.Count; in the base class both lists
        // have ten entries.
        for(int i = TalentsGranted; i < reputation; i++)
        {
            Talent talent = TalentRewards[i];
            talent.ForcePurchased = true;
            talent.Initialise(-1);
            runManager.AddTalentForFree(talent);
            runManager.OnTalentLearntFromClan.Invoke(talent);
            TalentsGranted++;
            granted_new_rewards = true;

            // With honor, each granted talent also yields a second copy through
            // TriggerHonorForTalent.
            if(runManager.CharacterSheet.HasHonor)
            {
                TriggerHonorForTalent(talent);
            }
        }

        return granted_new_rewards;
    }

    /// <summary>
    /// For rewards to any other clan: if this clan still lists an ability reward and the character
    /// already has an ultimate ability, that slot becomes a random legendary taken from, and
    /// removed from, the remaining pool.
    /// </summary>
    private void OnClanRewarded(Clan clan)
    {
        if(clan == this) { return; }

        AbilityGainTalent ability_gain = (AbilityGainTalent)TalentRewards.FirstOrDefault(t => t is AbilityGainTalent);

        if(ability_gain == null) { return; }

        if(!runManager.CharacterSheet.AbilityList.Exists(a => a.IsUltimateAbility)) { return; }

        Talent talent = validLegendaryTalents[UnityEngine.Random.Range(0,validLegendaryTalents.Count)];
        int idx = TalentRewards.IndexOf(ability_gain);
        TalentRewards[idx] = talent;
        validLegendaryTalents.Remove(talent);
    }

    /// <summary>
    /// Adds a new instance of the same type rather than the granted one, flagged as a shop or
    /// crafting talent, and raises OnHonorTriggered once per talent.
    /// </summary>
    private void TriggerHonorForTalent(Talent talent)
    {
        Talent new_talent = (Talent)Activator.CreateInstance(talent.GetType());
        new_talent.Initialise(-1);
        new_talent.IsShopOrCraftingTalent = true;
        runManager.AddTalentForFree(new_talent);
        runManager.OnHonorTriggered.Invoke();
    }

    private int GetReputationForTrophy() => BASE_REPUTATION_PER_TROPHIES;

    /// <summary>
    /// One rarity per reward slot: five rare, three epic, one legendary, then the ability slot; its
    /// length sets how many rewards are drawn.
    /// </summary>
    public virtual List<TalentRarity> RewardRarities => new List<TalentRarity> {   TalentRarity.Rare, TalentRarity.Rare, TalentRarity.Rare, TalentRarity.Rare,  TalentRarity.Rare,
                                                                                    TalentRarity.Epic, TalentRarity.Epic, TalentRarity.Epic, TalentRarity.Legendary,
                                                                                    TalentRarity.Rare  // Ability
                                                                            };

    /// <summary>
    /// Parallel to RewardRarities and at least as long; only the last slot is an ability.
    /// </summary>
    public virtual List<bool> RewardIsAbility => new List<bool> {   false, false, false, false, false,
                                                                    false, false, false, false,
                                                                    true  // Ability
                                                            };

    /// <summary>
    /// Example: 450 reputation is level 2 with 150 overflow, so (300 - 150) / 100 = 1.5, rounded up
    /// to 2 trophies; -1 means every level is reached.
    /// </summary>
    public int GetRemainingTrophiesForNextLevel()
    {
        int reputation = GetCurrentReputationLevel(out int overflow);

        if(reputation >= ExperienceRequirements.Count)
        {
            return -1;
        }

        int trophies_for_experience_reward = GetReputationForTrophy();
        int max_xp = ExperienceRequirements[reputation];
        return Mathf.CeilToInt((float)(max_xp - overflow) / (float)trophies_for_experience_reward);        
    }

    /// <summary>
    /// Subtracts each requirement in turn; the level counts those fully covered and overflow is
    /// what remains toward the next. Example: 450 leaves 350, 150, then -150, so level 2 with
    /// overflow -150 + 300 = 150; at 9800 or more it returns 10 with overflow 0.
    /// </summary>
    public int GetCurrentReputationLevel(out int overflow)
    {
        overflow = 0;
        int current_reputation_level = 0;
        int remaining_reputation = CurrentReputation;

        for(int i = 0;i < ExperienceRequirements.Count;i++)
        {
            remaining_reputation -= ExperienceRequirements[i];

            if(remaining_reputation < 0)
            {
                overflow = remaining_reputation + ExperienceRequirements[i];
                break;
            }

            current_reputation_level++;
        }

        return current_reputation_level;
    }

    /// <summary>
    /// A pool is rebuilt only when empty, keeping instances whose IsUnlocked is true; a drained
    /// pool refills on the next call, so types can then repeat.
    /// </summary>
    private void GenerateValidRewards()
    {
        if(validRareTalents.Count == 0)
        {
            validRareTalents = new List<Talent>();
            for(int i = 0;i < RareTalentTypes.Count;i++)
            {
                Talent talent = (Talent)Activator.CreateInstance(RareTalentTypes[i]);
                if(!talent.IsUnlocked) { continue; }
                validRareTalents.Add(talent);
            }
        }

        if(validEpicTalents.Count == 0)
        {
            validEpicTalents = new List<Talent>();
            for(int i = 0;i < EpicTalentTypes.Count;i++)
            {
                Talent talent = (Talent)Activator.CreateInstance(EpicTalentTypes[i]);
                if(!talent.IsUnlocked) { continue; }
                validEpicTalents.Add(talent);
            }
        }

        if(validLegendaryTalents.Count == 0)
        {
            validLegendaryTalents = new List<Talent>();
            for(int i = 0;i < LegendaryTalentTypes.Count;i++)
            {
                Talent talent = (Talent)Activator.CreateInstance(LegendaryTalentTypes[i]);
                if(!talent.IsUnlocked) { continue; }
                validLegendaryTalents.Add(talent);
            }
        }
    }

    /// <summary>
    /// Rare, epic and legendary draws remove the pick from their pool; ability types are picked
    /// from AbilityTypes with replacement and without an unlock check.
    /// </summary>
    public Type GetReward(TalentRarity rarity, bool is_ability)
    {
        GenerateValidRewards();

        if(is_ability)
        {
            return AbilityTypes[UnityEngine.Random.Range(0,AbilityTypes.Count)];
        }

        if(rarity == TalentRarity.Legendary)
        {
            Talent talent = validLegendaryTalents[UnityEngine.Random.Range(0,validLegendaryTalents.Count)];
            Type type = talent.GetType();
            validLegendaryTalents.Remove(talent);
            return type;
        }

        if(rarity == TalentRarity.Epic)
        {
            Talent talent = validEpicTalents[UnityEngine.Random.Range(0,validEpicTalents.Count)];
            Type type = talent.GetType();
            validEpicTalents.Remove(talent);
            return type;
        }

        if(rarity == TalentRarity.Rare)
        {
            Talent talent = validRareTalents[UnityEngine.Random.Range(0,validRareTalents.Count)];
            Type type = talent.GetType();
            validRareTalents.Remove(talent);
            return type;
        }

        // Any other rarity, such as Common or Mythic, logs and falls back to a random rare type
        // from the character class.
        Debug.LogError("No Clan Talents exist for Rarity: "+rarity.ToString());
        return runManager.CharacterClass.GetRandomTalentType(TalentRarity.Rare,false, true);
    }

    /// <summary>
    /// Ability slots wrap a new instance of the drawn ability in TalentManager's ability-gain
    /// talent type; other slots instantiate the drawn talent directly.
    /// </summary>
    public List<Talent> GenerateTalentRewards()
    {
        List<Talent> talents = new List<Talent>();

        List<TalentRarity> rarities = RewardRarities;
        List<bool> abilities = RewardIsAbility;

        for(int i = 0;i < rarities.Count;i++)
        {
            TalentRarity rarity = rarities[i];
            bool is_ability = abilities[i];

            Type talent_type = null;
            Type ability_gain_type = null;
            if(is_ability)
            {
                talent_type = GetReward(rarity, is_ability);
                ability_gain_type = talentManager.AbilityGainTalentType;
            }
            else
            {
                // For talent slots this variable holds the drawn talent type, so the single
                // CreateInstance below serves both cases.
                ability_gain_type = GetReward(rarity, is_ability);
            }

            Talent reward = (Talent)Activator.CreateInstance(ability_gain_type);
            if(is_ability)
            {
                (reward as AbilityGainTalent).AbilityToGain = (Ability)Activator.CreateInstance(talent_type);
            }
            reward.Initialise(-1);
            reward.IsShopOrCraftingTalent = true;
            talents.Add(reward);
        }

        return talents;
    }

    /// <summary>
    /// The reward the next level will grant, indexed by the current level; null once the level
    /// reaches the reward count.
    /// </summary>
    public Talent GetNextReward()
    {
        int reputation_level = GetCurrentReputationLevel(out int overflow);

        if(reputation_level >= TalentRewards.Count)
        {
            return null;
        }

        return TalentRewards[reputation_level];
    }
}
