using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The panel that lets the player choose from one
/// of the randomly generated talent packages every night
/// </summary>
public class TalentPackageChoicePanel : Panel
{
    public UnityEvent OnTalentPackageChoiceMade = new UnityEvent();

    /// <summary>
    /// True for the instance that answers a newly discovered package, false for the choice made
    /// after the night.
    /// </summary>
    public bool RespondToTalentPackageDiscovery;
    public List<TalentPackageStub> TalentPackageStubs = new List<TalentPackageStub>();
    public List<GameObject> TalentPackageStubParents = new List<GameObject>();

    public List<ButtonStub> ChoiceButtons = new List<ButtonStub>();
    public List<ButtonStub> RerollButtons = new List<ButtonStub>();
    public TalentPackageTooltip TalentPackageTooltip;

    private List<TalentPackage> talentPackageChoices;
    /// <summary>
    /// Bonus flags in step with the choices. Missing entries count as not bonus.
    /// </summary>
    private List<bool> talentPackageBonusStatus = new List<bool>();

    private RunManager runManager;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < TalentPackageStubs.Count; i++)
        {
            TalentPackageStubs[i].OnClicked.AddListener(OnTalentPackageClicked);
            TalentPackageStubs[i].OnReroll.AddListener(RerollTalentPackage);
            TalentPackageStubs[i].OnHovered.AddListener(OnTalentPackageHovered);
            TalentPackageStubs[i].OnDehovered.AddListener(OnTalentPackageDehovered);
        }

        runManager = Manager.Get<RunManager>();

        // Only the discovery instance listens for new packages.
        if (RespondToTalentPackageDiscovery)
        {
            runManager.OnNewTalentPackageDiscovery.AddListener(OnRespondedToTalentPackageLearned);
        }


        CheatsManager.OnRerollRequested.AddListener(OnRerollRequested);
    }

    private void OnRerollRequested(int index)
    {
        // A negative index rerolls every package; otherwise the index selects one package in the
        // next choice.
        if (index < 0)
        {
            RerollAllTalentPackages();
            return;
        }

        TalentPackage talentPackageToReroll = runManager.CharacterClass.RunData.NextTalentPackageChoice[index];
        RerollTalentPackage(talentPackageToReroll);
    }

    void OnRespondedToTalentPackageLearned()
    {
        // Reroll buttons are enabled only while at least one rerollable package remains.
        bool interactabilityStatus = runManager.CharacterClass.RunData.GetPossibleRerollPackages().Count > 0;

        for (int i = 0; i < RerollButtons.Count; i++)
        {
            RerollButtons[i].GetComponent<Button>().interactable = interactabilityStatus;
        }

        //refresh the next talent package choice in case we want to reroll it
        //can't do it in the class data because SetNextTalentPackageChoice requires none of our
        //available talent packages to be new, so we set it here where there is a new package
        runManager.CharacterClass.RunData.GenerateTalentPackageChoice();

        // Read the flags after generating so they match the fresh choice.
        talentPackageBonusStatus = runManager.CharacterClass.RunData.NextTalentPackageBonusPackageStatuses;
        DisplayTalentPackageChoice(runManager.CharacterClass.RunData.NextTalentPackageChoice);
    }

    /// <summary>
    /// Rerolls every talent package in the next choice
    /// </summary>
    public void RerollAllTalentPackages()
    {
        // Each reroll also updates the buttons and redraws the panel.
        List<TalentPackage> talentPackages = runManager.CharacterClass.RunData.NextTalentPackageChoice;

        for (int i = 0; i < talentPackages.Count; i++)
        {
            RerollTalentPackage(talentPackages[i]);
        }
    }

    /// <summary>
    /// Show a new talent package of the same category as the package
    /// to reroll
    /// </summary>
    public void RerollTalentPackage(TalentPackage package)
    {
        // Position of the package in the choice, which is also its reroll button index.
        int index = runManager.CharacterClass.RunData.NextTalentPackageChoice.IndexOf(package);

        // Checked before the reroll below changes the choice.
        bool canRerollMorePackages = runManager.CharacterClass.RunData.GetPossibleRerollPackages().Count > 0;

        // if we can reroll more packages, disable only the one we selected
        // otherwise, disable all of them
        for (int i = 0; i < RerollButtons.Count; i++)
        {
            Button currentButton = RerollButtons[i].GetComponent<Button>();

            // Buttons are only ever disabled here, never re-enabled.
            if (!canRerollMorePackages || i == index)
            {
                currentButton.interactable = false;
            }
        }

        runManager.CharacterClass.RunData.RerollTalentPackageInNextChoice(package);
        talentPackageBonusStatus = runManager.CharacterClass.RunData.NextTalentPackageBonusPackageStatuses;
        DisplayTalentPackageChoice(runManager.CharacterClass.RunData.NextTalentPackageChoice);
    }

    /// <summary>
    /// Displays the list of talent packages we can chose from
    /// </summary>
    public void DisplayTalentPackageChoice(List<TalentPackage> talent_package_choices)
    {
        // Stored before Show, because Show reads it.
        talentPackageChoices = talent_package_choices;
        Show();
    }

    public override void Show()
    {
        base.Show();

        for (int i = 0; i < TalentPackageStubs.Count; i++)
        {
            // Stubs past the choice count are hidden. With 3 stubs and 2 choices, the third parent
            // is turned off.
            bool updateStatus = i < talentPackageChoices.Count;
            TalentPackageStubParents[i].SetActive(updateStatus);

            if (updateStatus)
            {
                bool bonusPackageStatus = false;

                if (talentPackageBonusStatus.Count > i)
                {
                    bonusPackageStatus = talentPackageBonusStatus[i];
                }

                TalentPackageStubs[i].SetTalentPackage(talentPackageChoices[i], bonusPackageStatus);
            }
        }
    }

    /// <summary>
    /// When we click a talent package
    /// either learn it or set it as the next choice, then hide the panel
    /// </summary>
    public void OnTalentPackageClicked(TalentPackage talent_package, bool bonus_package)
    {
        if (RespondToTalentPackageDiscovery)
        {
            //it's respoding to being discovered, so just add it to ActiveTalentPackages so we know
            //the player knows it, and thus knows they can reroll it
            runManager.CharacterClass.RunData.ActiveTalentPackages.Add(talent_package);
            runManager.OnTalentPackageLearnt.Invoke(talent_package, bonus_package);
            
        }
        else
        {
            //this is happening directly after day/night, just tell the manager and turn off
            //since we'll be transitioning soon
            runManager.CharacterClass.ClassData.SetNextTalentPackageChoice(talent_package);
            OnTalentPackageChoiceMade.Invoke();
        }
        // Hidden in both cases.
        Hide();
    }

    /// <summary>
    /// The talent package tooltip, which can appear at the side
    /// of the panel when it's open
    /// </summary>
    private void OnTalentPackageHovered(TalentPackage talent_package, bool is_bonus_package)
    {
        TalentPackageTooltip.SetTalentPackage(talent_package, is_bonus_package);
    }

    private void OnTalentPackageDehovered(TalentPackage talent_package)
    {
        TalentPackageTooltip.Hide();
    }

    protected override void OnMostRecentInputIsFromGamepadStateChanged()
    {
        base.OnMostRecentInputIsFromGamepadStateChanged();

        // Switching to mouse hides the tooltip; pointer hover events drive it from then on.
        if (InputManager.GamepadInputEnabled)
        {
            return;
        }

        TalentPackageTooltip.Hide();
    }

    protected override void Update()
    {
        base.Update();

        // With gamepad focus, show the tooltip for the package whose choice or reroll button is
        // selected.
        GameObject selectedObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

        bool IndexIsSelected(int index)
        {
            if (selectedObject == ChoiceButtons[index].gameObject)
            {
                return true;
            }

            // There may be fewer reroll buttons than choice buttons.
            if (index < RerollButtons.Count && selectedObject == RerollButtons[index].gameObject)
            {
                return true;
            }

            return false;
        }

        // The ChoiceButtons index also indexes TalentPackageStubs, so that list needs at least as
        // many entries.
        for (int i = 0; i < ChoiceButtons.Count; i++)
        {
            if (IndexIsSelected(i))
            {
                OnTalentPackageHovered(TalentPackageStubs[i].CurrentTalentPackage, TalentPackageStubs[i].IsBonusPackage);
            }
        }
    }
}
