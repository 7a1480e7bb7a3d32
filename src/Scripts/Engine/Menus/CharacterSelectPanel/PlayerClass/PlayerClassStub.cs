/*
 * Fills the class details card on the character select screen. SetPlayerClass chooses one of three
 * states: a coming-soon placeholder for null, a locked card with the unlock description, or the
 * full card with icon, description and resource. Unlocked classes also get their achievement rows
 * refreshed by UpdateClassAchievements. Each row appears only when the matching progress exists,
 * and is tinted FullCompletionColor once its target is reached.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerClassStub : Stub
{
    [Header("General")]
    [SerializeField]
    public TMP_Text ClassName;

    [SerializeField]
    public TMP_Text ClassDescription;

    [SerializeField]
    public Image ClassIcon;

    [SerializeField]
    public ResourceDescriptionStub ResourceDescriptionStub;

    [SerializeField]
    public Panel ClassAchievementsParent;

    [Header("Level")]
    [SerializeField]
    public TMP_Text ClassLevelHeader;

    [SerializeField]
    public TMP_Text ClassLevel;

    [Header("Mastery")]
    [SerializeField]
    public GameObject ClassMasteryStub;

    [SerializeField]
    public TMP_Text ClassMasteryHeader;

    [SerializeField]
    public TMP_Text ClassMastery;

    [Header("Challenges")]
    [SerializeField]
    public GameObject ClassChallengesStub;

    [SerializeField]
    public TMP_Text ClassChallengesHeader;

    [SerializeField]
    public TMP_Text ClassChallenges;

    [Header("Nightmare")]
    [SerializeField]
    public GameObject ClassNightmareStub;

    [SerializeField]
    public TMP_Text ClassNightmareHeader;

    [SerializeField]
    public TMP_Text ClassNightmare;

    [Header("Endless")]
    [SerializeField]
    public GameObject ClassEndlessStub;

    [SerializeField]
    public TMP_Text ClassEndlessHeader;

    [SerializeField]
    public TMP_Text ClassEndlessNights;

    [Header("Waves")]
    [SerializeField]
    public GameObject ClassWavesStub;

    [SerializeField]
    public TMP_Text ClassWavesHeader;

    [SerializeField]
    public TMP_Text ClassWaves;

    /// <summary>
    /// The tint for a row's header and value once its target is met; rows below their target use
    /// white.
    /// </summary>
    [SerializeField]
    public Color FullCompletionColor;

    private ResourcesManager resourcesManager;
    private ChallengeManager challengeManager;
    private LocalizationManager localizationManager;

    protected override void Awake()
    {
        base.Awake();

        resourcesManager = Manager.Get<ResourcesManager>();
        challengeManager = Manager.Get<ChallengeManager>();
        localizationManager = Manager.Get<LocalizationManager>();
    }

    public void SetPlayerClass(PlayerClass player_class)
    {
        // Null arrives from bridge segments past the end of the class list. The card then hides
        // the resource and achievement sections and returns early.
        if (player_class == null)
        {
            ClassIcon.sprite = resourcesManager.GetClassIcon("ComingSoon");
            ClassName.text = "?????";
            ClassDescription.text = "Coming Soon...";

            ResourceDescriptionStub.Hide();
            ClassAchievementsParent.Hide();
            return;
        }

        // Called before the unlocked check because it handles locked classes itself by hiding the
        // achievements panel.
        UpdateClassAchievements(player_class);

        if (player_class.Unlocked)
        {
            ClassIcon.sprite = resourcesManager.GetClassIcon(player_class.ReferenceName);

            ClassName.text = player_class.DisplayName;
            ClassDescription.text = player_class.Description;

            Resource resource = player_class.CharacterSheet.GetResource();
            // The resource stub's GameObject is switched on or off in addition to the stub's own
            // Show or Hide.
            ResourceDescriptionStub.gameObject.SetActive(resource != null);
            if (resource != null)
            {
                ResourceDescriptionStub.SetResource(resource);
                ResourceDescriptionStub.Show();
            }
            else
            {
                ResourceDescriptionStub.Hide();
            }
        }
        else
        {
            ClassIcon.sprite = resourcesManager.GetClassIcon("Locked");

            ClassName.text = localizationManager.GetLocalizedValue("General-Locked");
            ClassDescription.text = player_class.UnlockDescription;
            ResourceDescriptionStub.Hide();
        }
    }

    private void UpdateClassAchievements(PlayerClass player_class)
    {
        if (!player_class.Unlocked)
        {
            ClassAchievementsParent.Hide();
            return;
        }
        else
        {
            ClassAchievementsParent.Show();
        }

        // Mastery counts as complete only at exactly 30. The shown value is clamped at 0, so a
        // negative stored value such as -1 reads "0/30".
        bool mastersCompleted = player_class.ClassData.HighestMasteryBeaten == 30;
        ClassMasteryHeader.color = mastersCompleted ? FullCompletionColor : Color.white;
        ClassMastery.color = mastersCompleted ? FullCompletionColor : Color.white;
        ClassMastery.text = Mathf.Max(0, player_class.ClassData.HighestMasteryBeaten) + @"/" + 30;

        // Level counts as complete only when it equals ClassData.MaxLevel.
        bool levelCompleted = player_class.Level == ClassData.MaxLevel;
        ClassLevelHeader.color = levelCompleted ? FullCompletionColor : Color.white;
        ClassLevel.color = levelCompleted ? FullCompletionColor : Color.white;
        ClassLevel.text = player_class.Level + @"/" + ClassData.MaxLevel;

        // The row appears once at least one challenge is unlocked but counts every challenge for
        // the class. For example, 2 completed out of 5 reads "2/5", and the row is highlighted
        // only at 5/5.
        bool hasChallenges = challengeManager.GetUnlockedChallengesForClassCount(player_class) > 0;
        ClassChallengesStub.SetActive(hasChallenges);
        if (hasChallenges)
        {
            List<ChallengeData> challengesForClass = challengeManager.GetChallengeDataForClass(player_class);
            int challengesForClassCount = challengesForClass.Count;
            int completedChallengesForClassCount = challengesForClass.Where(c => c.IsCompleted).Count();
            bool allChallengesCompleted = completedChallengesForClassCount == challengesForClassCount;
            ClassChallengesHeader.color = allChallengesCompleted ? FullCompletionColor : Color.white;
            ClassChallenges.color = allChallengesCompleted ? FullCompletionColor : Color.white;
            ClassChallenges.text = completedChallengesForClassCount + @"/" + challengesForClassCount;
        }

        // This row depends on a single save flag rather than on the class, so it shows for every
        // class once the flag is set, even with a value of 0. It is highlighted from 180.
        bool nightmareEverSeen = SaveManager.GetEndlessNightmareSeen();
        ClassNightmareStub.SetActive(nightmareEverSeen);
        if (nightmareEverSeen)
        {
            int longestEndlessNightmareSurvived = player_class.ClassData.LongestEndlessNightmareSurvived;
            bool nightmareCompleted = longestEndlessNightmareSurvived >= 180;
            ClassNightmareHeader.color = nightmareCompleted ? FullCompletionColor : Color.white;
            ClassNightmare.color = nightmareCompleted ? FullCompletionColor : Color.white;

            string secondsTextBase = localizationManager.GetLocalizedValue("General-SecondsShort");
            // The localized template receives the raw count as its only format argument.
            ClassNightmare.text = string.Format(secondsTextBase, longestEndlessNightmareSurvived.ToString());
        }

        int mostNightsSurvivedInEndlessMode = player_class.ClassData.MostNightsSurvivedInEndlessMode;
        // The endless and waves rows stay hidden until the class has a value above 0, and are
        // highlighted from 40 nights and 50 waves respectively.
        ClassEndlessStub.SetActive(mostNightsSurvivedInEndlessMode > 0);
        if (mostNightsSurvivedInEndlessMode > 0)
        {
            bool nightsCompleted = mostNightsSurvivedInEndlessMode >= 40;
            ClassEndlessHeader.color = nightsCompleted ? FullCompletionColor : Color.white;
            ClassEndlessNights.color = nightsCompleted ? FullCompletionColor : Color.white;

            string nightsTextBase = localizationManager.GetLocalizedValue("General-NightX");
            ClassEndlessNights.text = string.Format(nightsTextBase, mostNightsSurvivedInEndlessMode.ToString());
        }

        int mostWavesSurvivedInWavesMode = player_class.ClassData.MostWavesSurvived;
        ClassWavesStub.SetActive(mostWavesSurvivedInWavesMode > 0);
        if (mostWavesSurvivedInWavesMode > 0)
        {
            bool nightsCompleted = mostWavesSurvivedInWavesMode >= 50;
            ClassWavesHeader.color = nightsCompleted ? FullCompletionColor : Color.white;
            ClassWaves.color = nightsCompleted ? FullCompletionColor : Color.white;

            string wavesTextBase = localizationManager.GetLocalizedValue("General-WaveX");
            ClassWaves.text = string.Format(wavesTextBase, mostWavesSurvivedInWavesMode.ToString());
        }
    }
}
