/*
 * Fills the compendium's class grid and sends class clicks on to the parent compendium panel.
 * Awake connects every class button to one handler. That handler records the clicked class on
 * CompendiumPanel and then calls its OnClassPressed. Each Show looks up each class by name and
 * assigns it to its button only if it is unlocked, except the archer, which is always assigned. It
 * then sets the label and a discovered-versus-total talent count. The ninja button also depends on
 * an active DLC and is hidden without it.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.EventSystems;

public class CompendiumClassesPanel : Panel
{
    public CompendiumPanel CompendiumPanel;
    public CompendiumClassButton ArcherButton;
    public CompendiumClassButton WizardButton;
    public CompendiumClassButton WarriorButton;
    public CompendiumClassButton SummonerButton;
    public CompendiumClassButton BanditButton;
    public CompendiumClassButton AlchemistButton;
    public CompendiumClassButton NinjaButton;

    /// <summary>
    /// Fetched on the first ninja refresh and reused after that.
    /// </summary>
    DLCManager dlcManager;

    protected override void Awake()
    {
        base.Awake();
        ArcherButton.OnButtonClicked.AddListener(OnClassButtonClicked);
        WizardButton.OnButtonClicked.AddListener(OnClassButtonClicked);
        WarriorButton.OnButtonClicked.AddListener(OnClassButtonClicked);
        SummonerButton.OnButtonClicked.AddListener(OnClassButtonClicked);
        BanditButton.OnButtonClicked.AddListener(OnClassButtonClicked);
        AlchemistButton.OnButtonClicked.AddListener(OnClassButtonClicked);
        NinjaButton.OnButtonClicked.AddListener(OnClassButtonClicked);
    }
    void OnClassButtonClicked(PlayerClass player_class)
    {
        // The class is stored before OnClassPressed runs, so the compendium panel can already read
        // it during that call.
        CompendiumPanel.MostRecentlyClickedClass = player_class;
        CompendiumPanel.OnClassPressed();
    }
    public override void Show()
    {
        base.Show();

        // The archer has no Unlocked check, so its button always holds its class and its real
        // localized name.
        PlayerClass archer = PlayerClass.GetClassOfName("ArcherClass");
        ArcherButton.PlayerClass = archer;
        // Progress is the number of talents the save has discovered for the class against all
        // talent and ability types of that class. For example, 3 discovered out of 20 passes 3 and
        // 20. The class is assigned first because SetObjectDetails reads it.
        ArcherButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Archer-Name"), SaveManager.GetDiscoveredTalentForClass(archer).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(archer).Count);

        {
            PlayerClass wizard = PlayerClass.GetClassOfName("WizardClass");
            // Each of these blocks repeats one pattern for one class. Adding a class means adding
            // a block, a button field and a listener in Awake.
            if (wizard.Unlocked)
            {
                WizardButton.PlayerClass = wizard;
                WizardButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Wizard-Name"), SaveManager.GetDiscoveredTalentForClass(wizard).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(wizard).Count);
            }
            else
            {
                // Clearing the class makes the button hide progress, show the locked icon and drop
                // clicks. The counts are still passed, but the progress display is hidden.
                WizardButton.PlayerClass = null;
                WizardButton.SetObjectDetails("???", SaveManager.GetDiscoveredTalentForClass(wizard).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(wizard).Count);
            }
        }

        {
            PlayerClass warrior = PlayerClass.GetClassOfName("WarriorClass");
            if (warrior.Unlocked)
            {
                WarriorButton.PlayerClass = warrior;
                WarriorButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Warrior-Name"), SaveManager.GetDiscoveredTalentForClass(warrior).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(warrior).Count);
            }
            else
            {
                WarriorButton.PlayerClass = null;
                WarriorButton.SetObjectDetails("???", SaveManager.GetDiscoveredTalentForClass(warrior).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(warrior).Count);
            }
        }

        {
            PlayerClass summoner = PlayerClass.GetClassOfName("SummonerClass");
            if (summoner.Unlocked)
            {
                SummonerButton.PlayerClass = summoner;
                SummonerButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Summoner-Name"), SaveManager.GetDiscoveredTalentForClass(summoner).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(summoner).Count);
            }
            else
            {
                SummonerButton.PlayerClass = null;
                SummonerButton.SetObjectDetails("???", SaveManager.GetDiscoveredTalentForClass(summoner).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(summoner).Count);
            }
        }
        {
            PlayerClass bandit = PlayerClass.GetClassOfName("BanditClass");
            if (bandit.Unlocked)
            {
                BanditButton.PlayerClass = bandit;
                BanditButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Bandit-Name"), SaveManager.GetDiscoveredTalentForClass(bandit).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(bandit).Count);
            }
            else
            {
                BanditButton.PlayerClass = null;
                BanditButton.SetObjectDetails("???", SaveManager.GetDiscoveredTalentForClass(bandit).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(bandit).Count);
            }
        }
        {
            PlayerClass alchemist = PlayerClass.GetClassOfName("AlchemistClass");
            if (alchemist.Unlocked)
            {
                AlchemistButton.PlayerClass = alchemist;
                AlchemistButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Alchemist-Name"), SaveManager.GetDiscoveredTalentForClass(alchemist).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(alchemist).Count);
            }
            else
            {
                AlchemistButton.PlayerClass = null;
                AlchemistButton.SetObjectDetails("???", SaveManager.GetDiscoveredTalentForClass(alchemist).Count, StatisticsUtility.GetAllTalentAndAbilityTypesForClass(alchemist).Count);
            }
        }
        // The ninja button is handled separately because it also depends on whether a DLC is
        // active.
        RefreshNinjaButtonState();
    }

    private void RefreshNinjaButtonState()
    {
        if (dlcManager == null) dlcManager = Manager.Get<DLCManager>();

        // Without the active DLC the button is only hidden; its class and details keep whatever
        // they held before.
        if (!dlcManager.DLCIsActive(DLCType.WaveOfShadows))
        {
            NinjaButton.gameObject.SetActive(false); // DLC inteded for DLC users only
        }
        else if (PlayerClass.GetClassOfName("NinjaClass").Unlocked)
        {
            var ninja = PlayerClass.GetClassOfName("NinjaClass");
            NinjaButton.PlayerClass = ninja;
            NinjaButton.SetObjectDetails(localizationManager.GetLocalizedValue("Class-Ninja-Name"), SaveManager.GetDiscoveredTalentForClass(ninja).Count,
                StatisticsUtility.GetAllTalentAndAbilityTypesForClass(ninja).Count);
        }
        else
        {
            NinjaButton.PlayerClass = null;
            NinjaButton.SetObjectDetails("???", SaveManager.GetDiscoveredTalentForClass(PlayerClass.GetClassOfName("NinjaClass")).Count,
                StatisticsUtility.GetAllTalentAndAbilityTypesForClass(PlayerClass.GetClassOfName("NinjaClass")).Count);
        }
    }
}
