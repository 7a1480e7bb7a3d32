using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// When learnt with a package, queues nearby unpurchased commons to become the package's rares, and
/// rares or leftover commons to become its epics or abilities. The rerolls are applied as an
/// expanding radius sweeps out.
/// </summary>
public class DiscoverTalentPackageTalent : Talent
{
    /// <summary>
    /// Talents farther than this from this talent are never rerolled. It also scales when each
    /// reroll fires.
    /// </summary>
    private const float REROLL_RANGE = 812.5f;
    private const int TOTAL_RARE_REROLLS = 6;
    /// <summary>
    /// Used instead of TOTAL_RARE_REROLLS when the package is a bonus package.
    /// </summary>
    private const int BONUS_RARE_REROLLS = 10;
    public const float RADIUS_EXPANSION_TIME = 1.5f;
    public const float EXPANSION_START_GRACE_TIME = 0.5f;

    /// <summary>
    /// Stays -1 until a package is learnt.
    /// </summary>
    private int commonsUntilRare = -1;
    private List<Type> rareTypePool = new List<Type>();
    private int raresAdded;
    private int desiredRareRerolls;
    private TalentPackage chosenPackage;

    private List<Type> cachedRareTypes;
    private List<Type> cachedEpicTypes;
    private List<Type> cachedAbilityTypes;

    private TalentPanel talentPanel;
    private GameEventsManager gameEventsManager;
    private UIManager uiManager;

    /// <summary>
    /// Entries hold the talent, then a new talent type name, then an ability type name. Exactly one
    /// of the two names is non-empty.
    /// </summary>
    private List<(Talent, string, string)> talentsToReroll = new List<(Talent, string, string)>();

    public override string ReferenceName => "Talent Package";
    public override string Description => "Discover a Talent Package to take over an area of the tree";
    protected override string LocalisationReference => "DiscoverTalentPackage";
    public override float HoverRadius => 1624f;
    public override TalentRarity Rarity => TalentRarity.TalentPackage;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new DiscoverRaresGameplayElement());
        gameplay_elements.Add(new DiscoverEpicsAndAbilitiesGameplayElement());
        return gameplay_elements;
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);

        if (game_state != GameState.InGame)
        {
            return;
        }

        // Subscribed even while unpurchased, so this talent can react to packages learnt
        // elsewhere.
        runManager.OnTalentPackageLearnt.AddListener(OnAnyTalentPackageLearnt);
    }

    private void OnAnyTalentPackageLearnt(TalentPackage talent_package, bool bonus_package)
    {
        if (Purchased)
        {
            return;
        }

        // Only when no choosable packages remain does this talent reroll itself, into a Rare with
        // an empty type name.
        if (runManager.CharacterClass.RunData.GetRemainingChoosablePackages().Count > 0)
        {
            return;
        }

        RerollTalent("", TalentRarity.Rare, "");
    }

    public override void Equip()
    {
        // Raises the discovery event first, then waits for the player's package choice.
        runManager.OnNewTalentPackageDiscovery.Invoke();
        runManager.OnTalentPackageLearnt.AddListener(OnTalentPackageLearnt);
        talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        gameEventsManager = Manager.Get<GameEventsManager>();
        uiManager = Manager.Get<UIManager>();
    }

    private void OnTalentPackageLearnt(TalentPackage talent_package, bool bonus_package)
    {
        List<Talent> purchased_talents = runManager.CharacterSheet.PurchasedTalents;
        // Ordering by Random.value shuffles the candidates, so which talents change is random on
        // each run.
        List<Talent> unpurchased_valid_talents = talentManager.TalentsByPosition.Values.Where(t => IsValidGoodTalent(t, purchased_talents)).OrderBy(t => UnityEngine.Random.value).ToList();

        desiredRareRerolls = bonus_package ? BONUS_RARE_REROLLS : TOTAL_RARE_REROLLS;
        // Capped by the candidates. For example, 10 desired rerolls with 4 candidates gives 4
        // rares.
        int total_rare_talents = Mathf.Min(desiredRareRerolls, unpurchased_valid_talents.Count);

        //Set the currents common until rare total
        commonsUntilRare = CalculateCommonsUntilRare();

        chosenPackage = talent_package;

        cachedRareTypes = chosenPackage.RareTalentTypes;
        cachedEpicTypes = chosenPackage.EpicTalentTypes;
        cachedAbilityTypes = chosenPackage.AbilityTypes;

        //Remove the listener
        runManager.OnTalentPackageLearnt.RemoveListener(OnTalentPackageLearnt);

        #region Choose the talents to change and their new type to change into
        //Go through the talents in reverse
        for (int i = unpurchased_valid_talents.Count - 1; i >= 0; i--)
        {
            Talent talent_to_reroll = unpurchased_valid_talents[i];

            bool found_valid_reroll = false;

            //Try and convert from a common to a rare
            if (talent_to_reroll.Rarity == TalentRarity.Common && raresAdded < total_rare_talents)
            {
                if(TryRerollIntoRareTalent(talent_to_reroll))
                {
                    found_valid_reroll = true;
                }
            }

            // Rerolls are only queued here and are applied later in ExecuteAllRerolls.
            if (talent_to_reroll.Rarity == TalentRarity.Rare)
            {
                if (TryRerollIntoEpicOrAbilityTalent(talent_to_reroll))
                {
                    found_valid_reroll = true;
                }
            }

            if(found_valid_reroll)
            {
                unpurchased_valid_talents.Remove(talent_to_reroll);
            }

            // Resets the countdown once a conversion has used it up.
            if (commonsUntilRare <= 0)
            {
                commonsUntilRare = CalculateCommonsUntilRare();
            }
        }

        //Now that all the rares should be in place, go through and add epics and abilities to any commons that are left
        int rare_talents_remaining = cachedAbilityTypes.Count + cachedEpicTypes.Count;
        for (int i = 0; i < rare_talents_remaining; i++)
        {
            // Stops when there are fewer candidates than slots.
            if(unpurchased_valid_talents.Count <= i) 
            { 
                break; 
            }

            Talent talent_to_reroll = unpurchased_valid_talents[i];

            if (talent_to_reroll.Rarity == TalentRarity.Common)
            {
                if (TryRerollIntoEpicOrAbilityTalent(talent_to_reroll))
                {
                    unpurchased_valid_talents.Remove(talent_to_reroll);
                }
            }
        }
        #endregion

        ExecuteAllRerolls();

        int CalculateCommonsUntilRare()
        {
            // For example, 6 rares over 20 candidates gives ceil(0.3) = 1, so the next common
            // visited converts.
            return Mathf.CeilToInt((float)total_rare_talents / (float)unpurchased_valid_talents.Count);
        }
    }

    private bool IsValidGoodTalent(Talent t, List<Talent> purchased_talents)
    {
        //Ignore non-shown talents
        if (!t.GetIsShown())
        {
            return false;
        }

        //Ignore talents that are not commons or rares
        if (t.Rarity != TalentRarity.Common && t.Rarity != TalentRarity.Rare)
        {
            return false;
        }

        //Ignore ability talents so we dont accidentally change some other ability source
        if (t.IsAbilityTalent)
        {
            return false;
        }

        if (purchased_talents.Contains(t))
        {
            return false;
        }

        if (Vector2.Distance(t.Position, Position) > REROLL_RANGE)
        {
            return false;
        }

        return true;
    }

    private bool TryRerollIntoRareTalent(Talent common_talent)
    {
        // Each common considered counts down. A conversion happens when the count reaches zero.
        commonsUntilRare--;

        //If its time to convert this talent into a rare talent
        if (commonsUntilRare <= 0)
        {
            // ### Pick a random Rare Type
            // Add all of the rare types to the list
            if (rareTypePool.Count == 0)
            {
                //Add the talent package rare types once for every two desired rerolls
                for (int i = 0, max = desiredRareRerolls / 2; i < max; i++)
                {
                    rareTypePool.AddRange(cachedRareTypes);
                }

                //Players with an arms cache can also get the damage up talent
                if (runManager.CharacterSheet.HasArmsCache)
                {
                    rareTypePool.Add(typeof(DamageUpTalent));
                }
            }
            // Unity's integer Random.Range excludes the maximum. Removal makes each draw come from
            // the pool without replacement.
            int rare_index = UnityEngine.Random.Range(0, rareTypePool.Count);
            Type rare_type = rareTypePool[rare_index];
            rareTypePool.RemoveAt(rare_index);

            string rare_name = rare_type.ToString();

            talentsToReroll.Add((common_talent, rare_name, string.Empty));

            raresAdded++;

            //Show the talent so they can see
            common_talent.SetManuallyRevealed();
            return true;
        }

        return false;
    }

    private bool TryRerollIntoEpicOrAbilityTalent(Talent rare_talent)
    {
        // A 50/50 roll decides between ability and epic when both are possible.
        bool favours_ability = UnityEngine.Random.value < 0.5f;

        bool can_become_epic = cachedEpicTypes.Count > 0;
        bool can_become_ability = cachedAbilityTypes.Count > 0;

        //If we can gain more abilities and the rare can become an ability type
        if(runManager.CanGainMoreAbilities && can_become_ability)
        {
            //If we favour abilities, or cant becomes an epic type, set it to an ability type
            if (favours_ability || !can_become_epic)
            {
                int ability_index = UnityEngine.Random.Range(0, cachedAbilityTypes.Count);
                Type ability_type = cachedAbilityTypes[ability_index];

                string ability_name = ability_type.ToString();
                talentsToReroll.Add((rare_talent, string.Empty, ability_name));

                // Each ability type is used at most once per package.
                cachedAbilityTypes.Remove(ability_type);

                //Show the talent so they can see
                rare_talent.SetManuallyRevealed();
                return true;
            }
        }

        if(can_become_epic) 
        {
            int epic_index = UnityEngine.Random.Range(0, cachedEpicTypes.Count);
            Type epic_type = cachedEpicTypes[epic_index];

            string epic_name = epic_type.ToString();
            talentsToReroll.Add((rare_talent, epic_name, string.Empty));

            // Each epic type is used at most once per package.
            cachedEpicTypes.Remove(epic_type);

            //Show the talent so they can see
            rare_talent.SetManuallyRevealed();
            return true;
        }

        return false;
    }

    private void ExecuteAllRerolls()
    {
        // The returned hover time delays the sweep until the camera focus has settled.
        float hover_time = talentPanel.RequestFocusOnTalent(this, true, 0.35f, 1750f, true);

        // The focus is cleared after 2 seconds, independently of when the rerolls start.
        gameEventsManager.AddTimedEvent(2f).OnTimedEventEnded.AddListener((timed_event) =>
        {
            talentPanel.ClearFocusTween();
        });

        // The sweep starts 0.5 seconds after the hover time ends.
        gameEventsManager.AddTimedEvent(hover_time + EXPANSION_START_GRACE_TIME).OnTimedEventEnded.AddListener((timed_event) =>
        {
            StartRerolls();
        });
    }

    private void StartRerolls()
    {
        //Tell the UI Manager we are starting the takeover
        uiManager.OnTalentsTalentPackageTakeOverBegun.Invoke();

        var talent_stub = talentPanel.GetTalentStub(this);

        //Animate the hover radius to the desired 
        talent_stub.AnimateHoverRadius(RADIUS_EXPANSION_TIME, true);

        //Wait for the time it takes to reach this talent, then reroll it into its new talent
        for (int i = 0; i < talentsToReroll.Count; i++)
        {
            var talent_to_reroll = talentsToReroll[i];
            // Reroll delay is distance / 812.5 * 1.5 * 0.5. A talent at 812.5 fires at 0.75s; one
            // at 406.25 fires at 0.375s.
            float event_time = Vector2.Distance(Position, talent_to_reroll.Item1.Position) / REROLL_RANGE * RADIUS_EXPANSION_TIME * 0.5f;

            // talent_to_reroll is declared inside the loop body, so each callback captures its own
            // entry.
            gameEventsManager.AddTimedEvent(event_time).OnTimedEventEnded.AddListener((timed_event) =>
            {
                //Reroll the talent into its new talent when this event is over
                if (!string.IsNullOrEmpty(talent_to_reroll.Item3))
                {
                    talent_to_reroll.Item1.RerollTalent(talentManager.AbilityGainTalentType.ToString(), TalentRarity.None, talent_to_reroll.Item3);
                }
                else
                {
                    talent_to_reroll.Item1.RerollTalent(talent_to_reroll.Item2, TalentRarity.None, "");
                }
            });
        }
    }
}
