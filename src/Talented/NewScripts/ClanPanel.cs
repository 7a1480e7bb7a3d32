/*
 * Shows a clan's reward track and lets the player donate trophies to it. RunManager's
 * OnClanVisited sets currentClan and opens the panel. From then on Update redraws everything each
 * frame from the clan and the player's trophy count, so donations made through DonateTrophies
 * appear on the next frame without an explicit refresh. Reward stubs and the next-reward stub
 * report hovers to the talent or ability tooltip, and Hide turns off their lights and clears both
 * tooltips.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClanPanel : Panel
{
    [Header("Clan Details")]
    public TMPro.TMP_Text ClanName;

    [Header("Upcoming Rewards")]
    public GameObject NextRewardParent;
    public GameObject TrophiesRemainingParent;
    public GameObject ReputationLevelParent;
    public GameObject ClanCompleteParent;
    public List<TreeTalentStub> TalentRewardStubs = new List<TreeTalentStub>();
    public TreeTalentStub NextRewardStub;
    public TMPro.TMP_Text TrophiesRemainingForNextLevel;
    public TMPro.TMP_Text ReputationLevel;
    public List<SliderRatioSet> RewardProgressSliderRatios = new List<SliderRatioSet>();

    [Header("Trophy Donation")]
    public Button DonateButton;
    public Button DonateFiveButton;
    public GamepadIconStub DonateButtonBinding;
    public GamepadIconStub Donate5ButtonBinding;

    [Header("Tooltips")]
    public TalentTooltipPanel TalentTooltipPanel;
    public AbilityTooltipPanel AbilityTooltipPanel;

    Clan currentClan;
    RunManager runManager;

    protected override void Awake()
    {
        base.Awake();

        runManager = Manager.Get<RunManager>();
        runManager.OnClanVisited.AddListener(OnClanVisited);

        for (int i = 0; i < TalentRewardStubs.Count; i++)
        {
            TreeTalentStub stub = TalentRewardStubs[i];
            stub.OnTalentHovered.AddListener(OnTalentHovered);
            stub.OnTalentDehovered.AddListener(OnTalentDehovered);

            // Lights start off; Update turns a stub's light on once that stub receives its talent.
            stub.TalentLight.enabled = false;
        }

        NextRewardStub.OnTalentHovered.AddListener(OnTalentHovered);
        NextRewardStub.OnTalentDehovered.AddListener(OnTalentDehovered);

        NextRewardStub.TalentLight.enabled = false;
    }

    void UpdateGamepadInput()
    {
        if (!CanAcceptInput) return;

        if (InputManager.TalentedActionSet.Donate1.WasPressed)
        {
            DonateTrophy();
        }

        if (InputManager.TalentedActionSet.Donate5.WasPressed)
        {
            DonateFiveTrophies();
        }

        if (InputManager.TalentedActionSet.Back.WasPressed)
        {
            Hide();
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Hidden) return;

        UpdateGamepadInput();

        // A finished clan hides the next-reward, trophies-remaining and level displays and shows
        // the completion object instead.
        bool clanComplete = currentClan.HasGrantedAllRewards;

        NextRewardParent.gameObject.SetActive(!clanComplete);
        TrophiesRemainingParent.gameObject.SetActive(!clanComplete);
        ReputationLevel.gameObject.SetActive(!clanComplete);
        ClanCompleteParent.gameObject.SetActive(clanComplete);

        int remaining_trophies = currentClan.GetRemainingTrophiesForNextLevel();
        int available_trophies = runManager.PlayerInstance.Resource.CurrentValue;
        int max_donation = Mathf.Min(remaining_trophies, available_trophies);

        for (int i = 0; i < TalentRewardStubs.Count; i++)
        {
            // Stubs and rewards are walked up to the shorter of the two lists, and extra stubs
            // keep whatever they showed before.
            if (i >= currentClan.TalentRewards.Count)
            {
                break;
            }

            Talent talent = currentClan.TalentRewards[i];
            TreeTalentStub stub = TalentRewardStubs[i];

            if (talent.ForcePurchased)
            {
                stub.SetPurchased(true, true);
            }

            // Only a stub whose talent changed is reassigned, and at that moment its light is
            // moved onto it and turned on.
            if (stub.TargetTalent != talent)
            {
                stub.TalentLight.transform.position = stub.transform.position;
                stub.TalentLight.enabled = true;

                stub.SetTalent(talent);
            }
        }

        for (int i = 0; i < RewardProgressSliderRatios.Count; i++)
        {
            SliderRatioSet slider_ratio_set = RewardProgressSliderRatios[i];
            float total_progress = 0f;

            // Reward i's bar is full once more than i talents are granted. When i is the next
            // reward, it is filled by current reputation progress over ExperienceRequirements[i],
            // and otherwise it is empty. For example, with 1 granted, a progress of 30 against a
            // requirement of 120 gives bar 1 a total of 0.25.
            if (currentClan.TalentsGranted > i)
            {
                total_progress = 1f;
            }

            if (currentClan.TalentsGranted == i)
            {
                currentClan.GetCurrentReputationLevel(out int progress);
                total_progress = (float)progress / (float)currentClan.ExperienceRequirements[i];
            }

            List<Slider> progress_sliders = slider_ratio_set.Sliders;
            List<float> progress_ratios = slider_ratio_set.Ratios;
            float considered_progress = 0f;

            // The total is split across the bar's sliders by their ratios. With ratios 0.5 and 0.5
            // and a total of 0.75, slider 0 gets 1.5 and slider 1 gets 0.5. Overflow and negative
            // values are left to the Slider, which clamps to its own range.
            for (int s = 0; s < progress_sliders.Count; s++)
            {
                Slider progress_slider = progress_sliders[s];
                float ratio = progress_ratios[s];

                float slider_progress = (total_progress - considered_progress) / ratio;

                progress_slider.value = slider_progress;

                considered_progress += ratio;
            }
        }

        Talent next_tree_reward = currentClan.GetNextReward();

        // When GetNextReward returns null, the stub keeps its last talent.
        if (next_tree_reward != null)
        {
            NextRewardStub.SetTalent(next_tree_reward);
        }

        NextRewardStub.TalentLight.enabled = true;

        // Negative remaining counts are shown as x0.
        TrophiesRemainingForNextLevel.text = "x" + Mathf.Max(0, currentClan.GetRemainingTrophiesForNextLevel());
        ReputationLevel.text = currentClan.GetCurrentReputationLevel(out int p) + "/" + currentClan.TalentRewards.Count;

        // The player needs one trophy in hand for the single donate button and its gamepad icon to
        // be active, and five for the five-trophy ones.
        DonateButton.interactable = available_trophies >= 1;
        DonateFiveButton.interactable = available_trophies >= 5;

        DonateButtonBinding.ForceDisabled = available_trophies < 1;
        Donate5ButtonBinding.ForceDisabled = available_trophies < 5;
    }

    void OnClanVisited(Clan clan)
    {
        currentClan = clan;

        Show();
    }

    public override void Show()
    {
        // Focus goes to the next reward to earn, capped at the last one: with 3 rewards and 3
        // granted it is min(2, 3) = 2. This needs at least one reward and enough stubs for that
        // index, and the focus is set before base.Show runs.
        int highlight_reward = Mathf.Min(currentClan.TalentRewards.Count - 1, currentClan.TalentsGranted);
        InitiallySelectedButton = TalentRewardStubs[highlight_reward].GetComponent<Button>();

        base.Show();

        ClanName.text = currentClan.ClanName;
    }

    public override void Hide()
    {
        base.Hide();

        for (int i = 0; i < TalentRewardStubs.Count; i++)
        {
            TalentRewardStubs[i].TalentLight.enabled = false;
        }

        NextRewardStub.TalentLight.enabled = false;

        AbilityTooltipPanel.SetAbility(null, false);
        TalentTooltipPanel.CurrentlyHoveredTalent = null;
    }

    public void DonateTrophy()
    {
        DonateTrophies(1);
    }

    public void DonateFiveTrophies()
    {
        DonateTrophies(5);
    }

    public void OnClanSkipped()
    {
        Hide();
        runManager.OnClanSkipped.Invoke(currentClan);
    }

    /// <summary>
    /// Donates one trophy at a time through Clan.DonateTrophy, which reports a level change. The
    /// reward message is sent once after the loop, even if several levels were crossed.
    /// </summary>
    public void DonateTrophies(int trophies)
    {
        bool level_changed = false;

        for (int i = 0; i < trophies; i++)
        {
            if (currentClan.DonateTrophy())
            {
                level_changed = true;
            }
        }

        if (level_changed)
        {
            runManager.MessageClanRewarded(currentClan);
        }
    }

    private void OnTalentHovered(Talent talent)
    {
        // Ability-granting talents use the ability tooltip along with their purchased state, and
        // all other talents use the talent tooltip.
        if (talent is AbilityGainTalent ability_gain)
        {
            AbilityTooltipPanel.SetAbility(ability_gain.AbilityToGain, ability_gain.Purchased);
        }
        else
        {
            TalentTooltipPanel.CurrentlyHoveredTalent = talent;
        }
    }

    private void OnTalentDehovered(Talent talent)
    {
        if (talent is AbilityGainTalent)
        {
            AbilityTooltipPanel.SetAbility(null, false);
        }
        else if (TalentTooltipPanel.CurrentlyHoveredTalent == talent)
        {
            TalentTooltipPanel.CurrentlyHoveredTalent = null;
        }
    }
}
