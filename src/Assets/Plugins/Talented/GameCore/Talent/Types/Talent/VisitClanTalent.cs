/*
 * A clan-visit talent whose name, icon and description follow the run's clan. When initialised for
 * InGame, it takes the clan from the run manager and listens for any clan reward. It rerolls
 * itself once its target clan has granted all rewards. Equip announces the visit, swaps the
 * any-clan listener for one that records the latest reward, and listens for a skip. Either outcome
 * marks the stub dirty and switches the description to its dismissed text.
 */
using UnityEngine;

/// <summary>
/// A class for the Visit Clan Talent
/// </summary>
public class VisitClanTalent : Talent
{
    public Clan TargetClan;
    Talent rewardGranted;
    bool talentPanelDismissed;

    public override string ReferenceName => "Visit " + TargetClan.ClanName;

    public override string DisplayName => string.Format(base.DisplayName, TargetClan.ClanName);

    public override string Description
    {
        get
        {
            // rewardGranted is set only by OnClanRewarded, so a skip leaves it null and gives the
            // unimpressed text.
            if (talentPanelDismissed)
            {
                if (rewardGranted == null)
                    return "The " + TargetClan.ClanName + " were unimpressed by your offering and moved on";
                else
                    return "The " + TargetClan.ClanName + " were satisfied by your offering and you learned [" + rewardGranted.DisplayName + "]";
            }

            int trophies_remaining = TargetClan.GetRemainingTrophiesForNextLevel();
            string suffix = "Next Reward Requires: " + trophies_remaining.ToString();
            // The singular form is used only for exactly 1; 0 and 2 both read Trophies.
            if (trophies_remaining == 1)
                suffix += " Trophy";
            else
                suffix += " Trophies";

            return "Use your Trophies to increase your reputation and gain rewards. \n\n" + StringUtility.FormatTextToCalculation(suffix);
        }
    }

    protected override string GetLocalizedDescription()
    {
        var localized_desc = base.GetLocalizedDescription();
        if (talentPanelDismissed)
        {
            if (rewardGranted == null)
            {
                localized_desc = Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-VisitClan-DescriptionUnimpressed");
                return string.Format(localized_desc, TargetClan.ClanName);
            }
            else
            {
                localized_desc = Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-VisitClan-DescriptionSatisfied");
                return string.Format(localized_desc, TargetClan.ClanName, rewardGranted.DisplayName);
            }
        }
        // Before dismissal, the localized text takes one argument: the trophies still needed for
        // the next level.
        return string.Format(localized_desc, TargetClan.GetRemainingTrophiesForNextLevel());
    }

    public override Sprite DisplayIcon
    {
        get
        {
            // The resources manager is fetched on demand when not already set.
            if (resourcesManager == null)
                resourcesManager = Manager.Get<ResourcesManager>();

            if (TargetClan == null)
                return base.DisplayIcon;
            // The icon is looked up by the clan's runtime class name.
            return resourcesManager.GetTalentIcon(TargetClan.GetType().Name);
        }
    }


    public override TalentRarity Rarity
    {
        get { return TalentRarity.Clan; }
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);

        if (game_state != GameState.InGame)
            return;

        TargetClan = runManager.GetClan();
        runManager.OnClanRewarded.AddListener(OnAnyClanRewarded);
    }

    private void OnAnyClanRewarded(Clan clan)
    {
        if (!clan.HasGrantedAllRewards)
            return;

        if (TargetClan != clan)
            return;

        RerollTalent("", TalentRarity.None, "");
    }

    public override void Equip()
    {
        runManager.OnClanVisited.Invoke(TargetClan);
        runManager.OnClanRewarded.RemoveListener(OnAnyClanRewarded);
        runManager.OnClanRewarded.AddListener(OnClanRewarded);
        runManager.OnClanSkipped.AddListener(OnClanSkipped);
    }

    private void OnClanRewarded(Clan clan)
    {
        // TalentsGranted is a count, so the latest reward sits at count minus one; after two
        // rewards that is index 1.
        rewardGranted = TargetClan.TalentRewards[TargetClan.TalentsGranted - 1];
        ForceStubDirty = true;
        talentPanelDismissed = true;
    }

    private void OnClanSkipped(Clan clan)
    {
        ForceStubDirty = true;
        talentPanelDismissed = true;

        runManager.OnClanRewarded.RemoveListener(OnClanRewarded);
        runManager.OnClanSkipped.RemoveListener(OnClanSkipped);
    }
}
