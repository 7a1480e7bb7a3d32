/*
 * Drives the end-of-run screen. The run manager's death and run-complete events each arm a
 * one-shot listener on the game sequence manager. When the matching death or victory sequence
 * ends, the panel sets its outcome text and calls Show. Show resets every group and button, then
 * starts EndSequence, a coroutine chain that fades in run progress, animates class experience and
 * level-ups, and then shows either the challenge result or the unlock list before
 * ShowEndOfSequence reveals the buttons. Level-ups pause that chain through the resolvingLevelUp
 * flag, which BeginLevelUpResolution raises and the choice panels' callbacks clear.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using InControl;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// uiManager, localizationManager, Hidden and Shown come from the Panel base. wasVictory must be
/// set before Show runs, because Show and every stage of the end sequence branch on it.
/// </summary>
public class EndPanel : Panel
{
	#region References

	private RunManager runManager;
	private LevelManager levelManager;
	private SaveManager saveManager;
	private GameSequenceManager gameSequenceManager;
	private EnvironmentManager environmentManager;
	private ResourcesManager resourcesManager;
	private ChallengeManager challengeManager;
	private EndlessNightmareManager endlessNightmareManager;

	/// <summary>
	/// Looked up from the UI manager each time Show runs. Update reads it, so it is only assigned
	/// once the panel has been shown.
	/// </summary>
	private TalentPanel talentPanel;

	[Header("Outcome")]
	public TMP_Text OutcomeText;
	public TMP_Text FlavourText;

	[Header("Run Progress")]
	public TMP_Text RunProgressText;

	[Header("Class Progress")]
	public TMP_Text ClassNameText;
	public TMP_Text BaseClassExperienceEarnt;
	public TMP_Text BaseClassExperienceDescriptor;
	public TMP_Text MasteryBonusClassExperienceDescriptor;
	public TMP_Text MasteryBonusClassExperienceEarnt;
	public TMP_Text ChallengeBonusClassExperienceDescriptor;
	public TMP_Text ChallengeBonusClassExperienceEarnt;
	public TMP_Text ArtifactBonusClassExperienceDescriptor;
	public TMP_Text ArtifactBonusClassExperienceEarnt;
	/// <summary>
	/// Driven in override mode during the experience animation: its level and fill ratio start at
	/// the run's starting values and are advanced frame by frame.
	/// </summary>
	public ClassProgressStub ClassProgressStub;
	[Header("Unlocks")]
	public TMP_Text BonusMasteryUnlockText;
	/// <summary>
	/// Doubles as the no-unlocks line: Show writes the no-unlocks message into it when nothing has
	/// unlocked.
	/// </summary>
	public TMP_Text MasteryUnlockText;
	public TMP_Text ClassUnlockText;
	public TMP_Text ModeUnlockText;
	public TMP_Text ChallengesUnlockText;
	public TMP_Text RelicsUnlockText;
	[Header("Challenge")]
	public TMP_Text ChallengeCompleteText;
    public TMP_Text ChallengeRewardText;

    /// <summary>
    /// All four groups are set to alpha 0 in Show and faded back in one at a time by the end
    /// sequence.
    /// </summary>
    public CanvasGroup RunProgressGroup;
	public CanvasGroup ClassProgressGroup;
	public CanvasGroup UnlocksGroup;
	public CanvasGroup ChallengeGroup;


	[Header("Buttons")]
	public GameObject OkButton;
	public GameObject RetryButton;
	public GameObject NextMasteryButton;
	public GameObject EndlessNightmareButton;
	public GameObject StatisticsButtonsParent;

	public TMP_Text NextMasteryButtonText;

	[Header("Tabs")]
    public CanvasGroup OverviewTabButton;
    public CanvasGroup StatisticsTabButton;
    public StatisticsPanel StatisticsPanel;

    [Header("Level Up Choices")]
    public TalentPackageChoicePanel TalentPackageChoicePanel;
    public TalentChoicePanel ClassLevelTalentChoicePanel;
    public CoreTalentsGainedPanel CoreTalentGainedPanel;

    public Panel EternalNightmarePanel;

    [Header("Character Display")]
    public SpriteRenderer CharacterDisplayRenderer;

    [Header("Endless Mode Select")]
    public Panel EndlessModeSelectPanel;

    #endregion

    /// <summary>
    /// True from BeginLevelUpResolution until a choice or dismissal callback clears it.
    /// ProgressionGroupSequence waits on it before animating the next level.
    /// </summary>
    private bool resolvingLevelUp;
    private bool resolvedEndlessNightmarePopup;
    /// <summary>
    /// Set by the sequence-ended handlers just before Show, since Show and every later stage branch
    /// on it.
    /// </summary>
    private bool wasVictory;
    /// <summary>
    /// Computed in UnlocksGroupSequence. The anythingHasUnlocked check in Show therefore sees the
    /// value left by the previous end sequence, which is false the first time.
    /// </summary>
    private bool endlessNightmareWasUnlocked;

    /// <summary>
    /// Alpha given to the tab button that is not selected; the selected one is set to 1.
    /// </summary>
    private const float TAB_HIDDEN_ALPHA = 0.75f;
	/// <summary>
	/// Shared timings in seconds: groups fade over 0.5 and single text lines over 0.25. The
	/// coroutines wait the same amount, so the next step starts once the tween has finished.
	/// </summary>
	private const float STANDARD_GROUP_FADE_ANIMATION_DURATION = 0.5f;
	private const float STANDARD_TEXT_FADE_ANIMATION_DURATION = 0.25f;
	#region Initialisation

	protected override void Awake()
	{
		base.Awake();

		levelManager = Manager.Get<LevelManager>();
		runManager = Manager.Get<RunManager>();
		saveManager = Manager.Get<SaveManager>();
		uiManager = Manager.Get<UIManager>();
		gameSequenceManager = Manager.Get<GameSequenceManager>();
		environmentManager = Manager.Get<EnvironmentManager>();
		resourcesManager = Manager.Get<ResourcesManager>();
		challengeManager = Manager.Get<ChallengeManager>();
		endlessNightmareManager = Manager.Get<EndlessNightmareManager>();

		// Only the listeners are armed here; the panel is not shown until the death or victory
		// sequence that follows has ended.
		runManager.OnPlayerDied.AddListener(OnDefeat);
		runManager.OnRunComplete.AddListener(OnVictory);



		// Starts on the overview tab with the statistics panel hidden.
		OnOverviewPressed();
	}

	#endregion

	#region Update

	protected override void Update()
	{
		base.Update();

		// Every input below is ignored while the panel is hidden.
		if (Hidden == true)
		{
			return;
		}
		if (InputManager.TalentedActionSet.Confirm.WasPressed)
		{
			// OK by confirm is only accepted while the talent panel is hidden, so confirming a
			// talent choice does not also leave the scene.
			if (OkButton.gameObject.activeInHierarchy && talentPanel.Hidden == true)
			{
				OnOkPressed();
			}
			// The same confirm press also closes the endless nightmare popup that
			// UnlocksGroupSequence waits on.
			if (EternalNightmarePanel.Shown)
			{
				EternalNightmarePanel.Hide();
			}
		}

		// The retry, next mastery and endless shortcuts need the talent panel to have finished
		// taking input. Each also needs its button to be active, which only ShowEndOfSequence
		// makes happen.
		if (talentPanel.DoneAcceptingInput)
		{
			if (InputManager.TalentedActionSet.Retry.WasPressed && RetryButton.gameObject.activeInHierarchy)
			{
				OnRetryPressed();
			}
			if (InputManager.TalentedActionSet.NextMastery.WasPressed && NextMasteryButton.gameObject.activeInHierarchy)
			{
				OnNextMasteryPressed();
			}
			if (InputManager.TalentedActionSet.EternalNightmare.WasPressed && EndlessNightmareButton.gameObject.activeInHierarchy)
			{
				OnEndlessModeSelectionPressed();
			}
		}

		// Tab shortcuts only work while the matching tab button is active.
		if (InputManager.TalentedActionSet.ShowStatisticsPanel.WasPressed && StatisticsTabButton.gameObject.activeInHierarchy)
		{
			OnStatisticsPressed();
		}
		if (InputManager.TalentedActionSet.ShowOverviewPanel.WasPressed && OverviewTabButton.gameObject.activeInHierarchy)
		{
			OnOverviewPressed();
		}

	}

	#endregion

	public void OnOverviewPressed()
	{
		OverviewTabButton.alpha = 1f;
		StatisticsTabButton.alpha = TAB_HIDDEN_ALPHA;

		StatisticsPanel.Hide();
	}
	public void OnStatisticsPressed()
	{
		OverviewTabButton.alpha = TAB_HIDDEN_ALPHA;
		StatisticsTabButton.alpha = 1f;

		StatisticsPanel.Show();
	}
	public void OnDefeat()
	{
		// Defers everything until the game sequence following the death has ended. The listener
		// removes itself only after a DeathSequence; any other sequence ending is logged and the
		// listener stays armed.
		gameSequenceManager.OnSequenceEnded.AddListener(OnDefeatSequenceEnded);
	}
	private void OnDefeatSequenceEnded(GameSequence sequence)
	{
		if (sequence is DeathSequence == false)
		{
			Debug.LogError("Defeat was followed by non-DeathSequence: " + sequence);
			return;
		}

		wasVictory = false;
		Show();

		// Waves and Standard get separate outcome texts; any other game mode keeps whatever the
		// texts already held.
		if (runManager.GameMode == GameMode.Waves)
		{
			OutcomeText.text = localizationManager.GetLocalizedValue("General-WashedAway");
			FlavourText.text = localizationManager.GetLocalizedValue("General-WashedAwaySubtext");
		}
		if (runManager.GameMode == GameMode.Standard)
		{
			OutcomeText.text = localizationManager.GetLocalizedValue("General-Defeat");
			// Endless mode takes priority over a completed endless nightmare when choosing the
			// subtext.
			if (levelManager.EndlessModeEnabled)
			{
				FlavourText.text = localizationManager.GetLocalizedValue("General-EndlessSubtext");
            }
			else if (endlessNightmareManager.HasComplete)
			{
				FlavourText.text = localizationManager.GetLocalizedValue("General-NightmareSubtext");
			}
			else
			{
				FlavourText.text = localizationManager.GetLocalizedValue("General-DefeatSubtext");
			}
		}

		// Removed only after handling a DeathSequence, so one death shows the panel at most once.
		gameSequenceManager.OnSequenceEnded.RemoveListener(OnDefeatSequenceEnded);
	}

	public void OnVictory()
	{
		// Like OnDefeat, this waits for the VictorySequence to end before showing the panel.
		gameSequenceManager.OnSequenceEnded.AddListener(OnVictorySequenceEnded);

	}
    private void OnVictorySequenceEnded(GameSequence sequence)
    {
        if (sequence is VictorySequence == false)
        {
            Debug.LogError("Victory was followed by non-VictorySequence: " + sequence);
            return;
        }
        // Set before Show, because Show picks the character sprite from it and later stages pick
        // the buttons from it.
        wasVictory = true;
        Show();
        OutcomeText.text = localizationManager.GetLocalizedValue("General-Victory");
        FlavourText.text = localizationManager.GetLocalizedValue("General-VictorySubtext");
        gameSequenceManager.OnSequenceEnded.RemoveListener(OnVictorySequenceEnded);
    }

    #region Show

    public override void Show()
	{
		base.Show();

		// Every show resets to the overview tab.
		OnOverviewPressed();
		talentPanel = uiManager.GetPanel<TalentPanel>();
        
        // On a victory that is not an IsDetnelatChallenge run, the player's class is drawn. A
        // non-default skin swaps in its visual override reference for the class reference.
        // Otherwise the enemy sprite recorded by the run manager is used, and with neither the
        // renderer is switched off.
        if (wasVictory && runManager.CharacterSheet.IsDetnelatChallenge == false)
        {
            string referenceName = runManager.CharacterClass.ReferenceName;
            if (runManager.CharacterSkin.IsDefaultSkin == false)
            {
                referenceName = runManager.CharacterSkin.CharacterVisualOverrideReference;
            }
            CharacterDisplayRenderer.sprite = resourcesManager.GetCharacterImage(referenceName);
		}
		else if (runManager.KillingEnemySprite != null)
		{
			CharacterDisplayRenderer.sprite = runManager.KillingEnemySprite;
		}
		else
		{
			CharacterDisplayRenderer.gameObject.SetActive(false);
		}


		environmentManager.SetPostRunDisplayActive();

		// All buttons start hidden; ShowEndOfSequence turns on the ones that apply once the
		// animation finishes.
		StatisticsButtonsParent.SetActive(false);
		OkButton.gameObject.SetActive(false);
		RetryButton.gameObject.SetActive(false);
		NextMasteryButton.gameObject.SetActive(false);
		EndlessNightmareButton.gameObject.SetActive(false);


		// Unlock texts are filled in here, before the animation starts; UnlocksGroupSequence only
		// reveals them later.
		if (anythingHasUnlocked)
		{
            string masteryXUnlocked = localizationManager.GetLocalizedValue("General-MasteryXUnlocked");

            // The bonus line is written only when BonusMasteryLevelUnlocked is above 0, and it
            // shows NextBonusUnlockMasteryLevel rather than the unlocked value itself.
            if (runManager.BonusMasteryLevelUnlocked > 0)
            {
				string bonus = StringUtility.FormatTextToColour(localizationManager.GetLocalizedValue("General-Bonus"), Manager.Get<ColourManager>().GetGeneralAbilityColour());
                BonusMasteryUnlockText.text = bonus + " " + string.Format(masteryXUnlocked, runManager.NextBonusUnlockMasteryLevel.ToString());
            }
			if (runManager.MasteryLevelUnlocked > 0)
			{
				MasteryUnlockText.text = string.Format(masteryXUnlocked, runManager.MasteryLevelUnlocked.ToString());
			}
			if (runManager.UnlockedPlayerClass != null)
			{
                string classXUnlocked = localizationManager.GetLocalizedValue("General-ClassXUnlocked");
				ClassUnlockText.text = string.Format(classXUnlocked, runManager.UnlockedPlayerClass.DisplayName);
			}
		}
		else
		{
            // With nothing unlocked, the mastery line carries the no-unlocks message.
            // UnlocksGroupSequence shows it when no challenges were added either.
            MasteryUnlockText.text = localizationManager.GetLocalizedValue("General-NoUnlocks");
        }

		MasteryUnlockText.gameObject.SetActive(runManager.MasteryLevelUnlocked >= 0);
		ClassUnlockText.gameObject.SetActive(runManager.UnlockedPlayerClass != null);


		// Groups start invisible so the sequence can fade each one in with AnimateCanvasGroup.
		RunProgressGroup.alpha = 0f;
		ClassProgressGroup.alpha = 0f;
		UnlocksGroup.alpha = 0f;
		ChallengeGroup.alpha = 0f;

		StartCoroutine(EndSequence());
	}
	/// <summary>
	/// Timeline: a 1.5 s pause, run progress, 0.75 s, class progress with any level-ups, 0.75 s,
	/// then one final stage. A completed endless nightmare skips straight to the buttons, a
	/// challenge run shows the challenge result, and any other run shows unlocks. Each of those
	/// last two stages calls ShowEndOfSequence itself.
	/// </summary>
	private IEnumerator EndSequence()
	{
		yield return new WaitForSeconds(1.5f);


		yield return StartCoroutine(RunProgressSequence());
		yield return new WaitForSeconds(0.75f);


		yield return StartCoroutine(ProgressionGroupSequence());
		yield return new WaitForSeconds(0.75f);

		if (endlessNightmareManager.HasComplete)
		{
			ShowEndOfSequence();
		}
		else if (challengeManager.ChallengeIsInProgress == true)
		{
			yield return StartCoroutine(ChallengeGroupSequence());
		}
		else
		{
			yield return StartCoroutine(UnlocksGroupSequence());
		}
	}

	/// <summary>
	/// True when the endless nightmare unlock, a mastery or bonus mastery level of 0 or more, an
	/// unlocked class or unlocked relics are recorded. Added challenges are not part of it and are
	/// checked separately in UnlocksGroupSequence.
	/// </summary>
	private bool anythingHasUnlocked
	{
		get
		{
			return endlessNightmareWasUnlocked || runManager.MasteryLevelUnlocked >= 0 || runManager.BonusMasteryLevelUnlocked >= 0 || runManager.UnlockedPlayerClass != null || runManager.RelicsUnlocked;
		}
	}

	/// <summary>
	/// Returns false, so the bonus experience values below come from the run manager rather than
	/// the fixed 150.
	/// </summary>
	private bool testMode
	{
		get
		{
			return false;
		}
	}


	/// <summary>
	/// Clears the text's colour and drops it 0.25 world units below its resting position. It then
	/// tweens colour and position back over duration, so the text rises into place as it fades in.
	/// The resting position is read first, so a call made mid-tween starts from wherever the text
	/// currently is.
	/// </summary>
	private void AnimateText(TMP_Text text, float duration, Color end_color)
	{
		Vector2 destination = text.rectTransform.position;

		text.color = Color.clear;
		text.rectTransform.position = destination - Vector2.up * STANDARD_TEXT_FADE_ANIMATION_DURATION;

		text.DOColor(end_color, duration);
		text.rectTransform.DOMove(destination, duration);
	}
	/// <summary>
	/// Moves the group half a unit down, then tweens it back while fading alpha to 1. It does not
	/// reset alpha, so the group only visibly fades if it was already transparent, as Show and
	/// ProgressionGroupSequence arrange.
	/// </summary>
	private void AnimateCanvasGroup(CanvasGroup canvas_group, float duration)
	{
		Vector2 destination = canvas_group.transform.position;

		canvas_group.transform.position = destination - Vector2.up * 0.5f;

		canvas_group.DOFade(1f, duration);
		canvas_group.transform.DOMove(destination, duration);
	}

	private IEnumerator RunProgressSequence()
	{
		// The group is made visible at once, so AnimateCanvasGroup only slides it into place: its
		// fade to 1 starts from 1.
		RunProgressGroup.alpha = 1f;
		// A victory reports the challenge name or the mastery level survived. A defeat reports
		// waves, endless nightmare seconds or nights, in that order of precedence.
		if (wasVictory == true)
		{
			if (challengeManager.ChallengeIsInProgress == true)
			{
				string challengeSurvived = localizationManager.GetLocalizedValue("General-ChallengeSurvived");
				RunProgressText.text = string.Format(challengeSurvived, challengeManager.CurrentChallenge.ChallengeName);
			}
			else
			{
				string masteryXSurvived = localizationManager.GetLocalizedValue("General-MasteryXSurvived");
				RunProgressText.text = string.Format(masteryXSurvived, runManager.MasteryLevel);
            }
		}
		else if (runManager.GameMode == GameMode.Waves)
		{
			int wavesReached = levelManager.NightsSurvived;
			// Picks the singular key only for exactly one wave: 1 uses General-WaveXSurvived,
			// while 0 or 3 use General-WaveXSurvivedPlural.
			string waveSurvivedText = localizationManager.GetLocalizedValue("General-WaveX" + ((wavesReached == 1) ? "Survived" : "SurvivedPlural"));
			RunProgressText.text = string.Format(waveSurvivedText, wavesReached);
		}
		else if (endlessNightmareManager.HasComplete)
		{
            string secondsSurvivedText = localizationManager.GetLocalizedValue("General-SecondsXSurvived");
            RunProgressText.text = string.Format(secondsSurvivedText, endlessNightmareManager.TimeElapsed);
		}
		else
		{
			int nightsReached = levelManager.NightsSurvived;
			// Up to the target, nights show as a fraction, e.g. 14 gives "14/20"; past it, e.g.
			// 23, only the count is shown.
			int nightTarget = 20;

			string nightsSurvivedText = localizationManager.GetLocalizedValue("General-NightsXSurvived");
            if (nightsReached > nightTarget)
			{
				RunProgressText.text = string.Format(nightsSurvivedText, nightsReached);
            }
			else
			{
				RunProgressText.text = string.Format(nightsSurvivedText, nightsReached.ToString() + "/" + nightTarget.ToString());
			}
        }

		AnimateCanvasGroup(RunProgressGroup, 0.5f);
		yield return new WaitForSeconds(STANDARD_GROUP_FADE_ANIMATION_DURATION);

		yield break;
	}
	private IEnumerator ProgressionGroupSequence()
	{
		// Every experience line is first hidden or made transparent, because only the lines for
		// this run's bonus type are animated in.
		BaseClassExperienceEarnt.gameObject.SetActive(false);
		MasteryBonusClassExperienceEarnt.gameObject.SetActive(false);
		ChallengeBonusClassExperienceEarnt.gameObject.SetActive(false);
		ArtifactBonusClassExperienceEarnt.gameObject.SetActive(false);
		// The class progress bar's own CanvasGroup is faded in separately, after the experience
		// numbers have rolled.
		CanvasGroup classProgressCanvasGroup = this.ClassProgressStub.GetComponent<CanvasGroup>();
		classProgressCanvasGroup.alpha = 0f;

		ClassNameText.color = Color.clear;

		BaseClassExperienceEarnt.color = Color.clear;
		BaseClassExperienceDescriptor.color = Color.clear;

		MasteryBonusClassExperienceEarnt.color = Color.clear;
		MasteryBonusClassExperienceDescriptor.color = Color.clear;

        ChallengeBonusClassExperienceDescriptor.color = Color.clear;
        ChallengeBonusClassExperienceEarnt.color = Color.clear;

		ArtifactBonusClassExperienceEarnt.color = Color.clear;
		ArtifactBonusClassExperienceDescriptor.color = Color.clear;

        // The stub is put into override mode, starting from the level and fill recorded at the
        // start of the run, so the animation replays the experience gained.
        this.ClassProgressStub.Overriden = true;
		this.ClassProgressStub.LevelOverride = runManager.ClassLevelAtStartOfRun;
		this.ClassProgressStub.ExperienceRatioIntoLevelOverride = runManager.ClassExperienceRatioAtStartOfRun;

		AnimateCanvasGroup(ClassProgressGroup, STANDARD_GROUP_FADE_ANIMATION_DURATION);
		yield return new WaitForSeconds(STANDARD_GROUP_FADE_ANIMATION_DURATION);

        AnimateText(ClassNameText, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
        yield return new WaitForSeconds(STANDARD_TEXT_FADE_ANIMATION_DURATION);

        // A completed endless nightmare reuses the challenge bonus lines to show its single
        // experience total. Other runs show the base amount and then one bonus line chosen by
        // mode: waves give the relic bonus, challenges the challenge bonus, and everything else
        // the mastery bonus.
        if (endlessNightmareManager.HasComplete)
        {
            ChallengeBonusClassExperienceDescriptor.text = localizationManager.GetLocalizedValue("General-ClassExperience");
            AnimateText(ChallengeBonusClassExperienceDescriptor, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
            AnimateText(ChallengeBonusClassExperienceEarnt, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
            // AnimateRollingText runs as a nested coroutine, so the sequence waits until the
            // number has finished rolling.
            yield return StartCoroutine(uiManager.AnimateRollingText(ChallengeBonusClassExperienceEarnt, runManager.EndlessNightmareClassExperienceEarnt));
        }
        else
        {
			AnimateText(BaseClassExperienceEarnt, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
			AnimateText(BaseClassExperienceDescriptor, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
			yield return StartCoroutine(uiManager.AnimateRollingText(BaseClassExperienceEarnt, runManager.BaseClassExperienceEarnt));

			if (runManager.GameMode == GameMode.Waves)
			{
				AnimateText(ArtifactBonusClassExperienceDescriptor, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
				AnimateText(ArtifactBonusClassExperienceEarnt, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
				int artifactBonusClassExperienceEarnt = (testMode == true) ? 150 : runManager.RelicBonusClassExperienceEarnt;
				yield return StartCoroutine(uiManager.AnimateRollingText(ArtifactBonusClassExperienceEarnt, artifactBonusClassExperienceEarnt));
			}
			else if (challengeManager.ChallengeIsInProgress == true)
			{
				AnimateText(ChallengeBonusClassExperienceDescriptor, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
				AnimateText(ChallengeBonusClassExperienceEarnt, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
				int challengeBonusClassExperienceEarnt = (testMode == true) ? 150 : runManager.ChallengeBonusClassExperienceEarnt;
				yield return StartCoroutine(uiManager.AnimateRollingText(ChallengeBonusClassExperienceEarnt, challengeBonusClassExperienceEarnt));
			}
			else
			{
				AnimateText(MasteryBonusClassExperienceDescriptor, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
				AnimateText(MasteryBonusClassExperienceEarnt, STANDARD_TEXT_FADE_ANIMATION_DURATION, Color.white);
				int masteryBonusClassExperienceEarnt = (testMode == true) ? 150 : runManager.MasteryBonusClassExperienceEarnt;
				yield return StartCoroutine(uiManager.AnimateRollingText(MasteryBonusClassExperienceEarnt, masteryBonusClassExperienceEarnt));
			}
		}

        // Number of level-ups to replay, e.g. level 3 at start and 5 now gives 2. A result of 0 or
        // less skips the loop and only fills the bar.
        int levels_to_gain = runManager.CharacterClass.Level - runManager.ClassLevelAtStartOfRun;		

		AnimateCanvasGroup(classProgressCanvasGroup, STANDARD_GROUP_FADE_ANIMATION_DURATION);
		yield return new WaitForSeconds(STANDARD_GROUP_FADE_ANIMATION_DURATION);

		for (int i = 0; i < levels_to_gain; i++)
        {
            uiManager.OnRollingTextAnimated.Invoke();
			// Fills at 2 per second, so an empty bar takes about half a second to fill.
			while (this.ClassProgressStub.ExperienceRatioIntoLevelOverride < 1f)
			{
				this.ClassProgressStub.ExperienceRatioIntoLevelOverride += 2f * Time.deltaTime;
				yield return null;
			}

			uiManager.OnTextHighlighted.Invoke();
			// Advances the displayed level and empties the bar, then resolves whatever that level
			// grants.
			this.ClassProgressStub.LevelOverride++;
			this.ClassProgressStub.ExperienceRatioIntoLevelOverride = 0f;
			yield return new WaitForSeconds(STANDARD_TEXT_FADE_ANIMATION_DURATION);


			// BeginLevelUpResolution clears resolvingLevelUp before returning when the level opens
			// no panel, and then nothing is awaited. Otherwise the loop pauses until a choice or
			// dismissal callback clears the flag, then waits one more second.
			BeginLevelUpResolution(this.ClassProgressStub.LevelOverride);
			if (resolvingLevelUp == true)
			{
                yield return new WaitUntil(() => resolvingLevelUp == false);
				yield return new WaitForSeconds(1f);
            }
		}
		// Finally fills the bar up to the class's current ratio within its level, e.g. 0.4 after
		// the last level-up.
		while (this.ClassProgressStub.ExperienceRatioIntoLevelOverride < runManager.CharacterClass.ExperienceIntoLevelRatio)
		{
			this.ClassProgressStub.ExperienceRatioIntoLevelOverride += 2f * Time.deltaTime;
			yield return null;
		}
		
		yield break;
	}
	private IEnumerator ChallengeGroupSequence()
    {
		// Both lines start hidden. A victory shows the complete text through the UI manager's
		// highlight; a defeat simply activates the failed text.
		ChallengeCompleteText.gameObject.SetActive(false);
		ChallengeRewardText.gameObject.SetActive(false);

		AnimateCanvasGroup(ChallengeGroup, STANDARD_GROUP_FADE_ANIMATION_DURATION);
		yield return new WaitForSeconds(STANDARD_GROUP_FADE_ANIMATION_DURATION);

		ChallengeCompleteText.text = (wasVictory == true) ? localizationManager.GetLocalizedValue("General-ChallengeComplete") : localizationManager.GetLocalizedValue("General-ChallegneFailed");

		if (wasVictory == true)
		{
			uiManager.HighlightText(ChallengeCompleteText);
		}
		else
		{
			ChallengeCompleteText.gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(1f);


        // The reward line appears only on a victory where the run manager reports the reward
        // unlocked. The reward description is made bold and coloured with the general ability
        // colour, then placed in the localized template.
        if (wasVictory == true && runManager.ChallengeRewardUnlocked)
        {
            string ChallengeReward = localizationManager.GetLocalizedValue("General-RewardUnlock");
            string colouredChallengeRewardText = StringUtility.FormatTextToColour("<b>" + challengeManager.CurrentChallenge.ChallengeRewardDescription + "</b>", Manager.Get<ColourManager>().GetGeneralAbilityColour());


			ChallengeRewardText.text = string.Format(ChallengeReward, colouredChallengeRewardText);
            uiManager.HighlightText(ChallengeRewardText);

            yield return new WaitForSeconds(1f);
        }

        // Called directly here because EndSequence ends after this coroutine.
        ShowEndOfSequence();
    }
	private IEnumerator UnlocksGroupSequence()
    {
		// All unlock lines start hidden; each one is revealed by HighlightText below, with a
		// one-second gap between them.
		BonusMasteryUnlockText.gameObject.SetActive(false);
		MasteryUnlockText.gameObject.SetActive(false);
		ModeUnlockText.gameObject.SetActive(false);
		ClassUnlockText.gameObject.SetActive(false);
		ChallengesUnlockText.gameObject.SetActive(false);
		RelicsUnlockText.gameObject.SetActive(false);

		AnimateCanvasGroup(UnlocksGroup, STANDARD_GROUP_FADE_ANIMATION_DURATION);
		yield return new WaitForSeconds(STANDARD_GROUP_FADE_ANIMATION_DURATION);

		
		// The endless nightmare counts as newly unlocked only on a victory at mastery 10 or above
		// that the save has not already marked as seen.
		this.endlessNightmareWasUnlocked = (wasVictory == true) && (SaveManager.GetEndlessNightmareSeen() == false) && (runManager.MasteryLevel >= 10);

		// New challenges are counted against the number recorded at the start of the run, e.g. 7
		// now and 5 then gives 2.
		int challenges_added = challengeManager.GetUnlockedChallengesForClassCount(runManager.CharacterClass) - runManager.ChallengesUnlockedAtStartOfRun;

		// With nothing unlocked, the no-unlocks message that Show put in the mastery line is shown
		// for a second.
		if (anythingHasUnlocked == false && challenges_added == 0)
		{
			MasteryUnlockText.gameObject.SetActive(true);
			yield return new WaitForSeconds(1f);
		}

		if (runManager.MasteryLevelUnlocked >= 0)
        {
			uiManager.HighlightText(MasteryUnlockText);
			yield return new WaitForSeconds(1f);
		}

		if (runManager.BonusMasteryLevelUnlocked > 0)
        {
			uiManager.HighlightText(BonusMasteryUnlockText);
			yield return new WaitForSeconds(1f);
		}

		if (challenges_added > 0)
        {
			uiManager.HighlightText(ChallengesUnlockText);
			yield return new WaitForSeconds(1f);
		}

		if (runManager.UnlockedPlayerClass != null)
        {
			uiManager.HighlightText(ClassUnlockText);
			yield return new WaitForSeconds(1f);
		}

		// Marking the mode seen in the save keeps this announcement and popup to the first
		// qualifying victory. The next block shows the popup and waits until Shown becomes false,
		// which the confirm input in Update can cause.
		if (endlessNightmareWasUnlocked)
		{
			ModeUnlockText.text = localizationManager.GetLocalizedValue("General-NewMode");
			uiManager.HighlightText(ModeUnlockText);
			SaveManager.SetEndlessNightmareSeen(true);
			yield return new WaitForSeconds(1f);
		}

        if (endlessNightmareWasUnlocked)
        {
			EternalNightmarePanel.Show();
			yield return new WaitUntil(() => EternalNightmarePanel.Shown == false);

			yield return new WaitForSeconds(1f);
		}

		if (runManager.RelicsUnlocked)
        {
			uiManager.HighlightText(RelicsUnlockText);
			yield return new WaitForSeconds(1f);
		}

		ShowEndOfSequence();
	}

    /// <summary>
    /// Runs as the last step of every branch of EndSequence. The OK button always appears. A
    /// victory outside a challenge offers Next Mastery only when the mastery level saved as
    /// previously selected is higher than this run's, e.g. saved 5 after a run at 3. A defeat
    /// offers Retry unless an endless nightmare has completed.
    /// </summary>
    private void ShowEndOfSequence()
    {
        StatisticsButtonsParent.SetActive(true);
        AnimateCanvasGroup(StatisticsButtonsParent.GetComponent<CanvasGroup>(), STANDARD_GROUP_FADE_ANIMATION_DURATION);

        OkButton.gameObject.SetActive(true);
		if (wasVictory == true)
        {
			if (challengeManager.ChallengeIsInProgress == false && SaveManager.GetPreviouslySelectedMasteryLevel() > runManager.MasteryLevel)
			{
				NextMasteryButton.gameObject.SetActive(true);

				string nextMasteryButtonText = localizationManager.GetLocalizedValue("General-MasteryX");
				NextMasteryButtonText.text = string.Format(nextMasteryButtonText, SaveManager.GetPreviouslySelectedMasteryLevel());
			}
        }
		else if (endlessNightmareManager.HasComplete == false)
        {
			RetryButton.gameObject.SetActive(true);
		}

		// The endless nightmare button is considered only once the mode has been seen and no
		// challenge is running. It becomes active only after a victory in which the endless
		// nightmare has not already completed.
		if (SaveManager.GetEndlessNightmareSeen() && challengeManager.ChallengeIsInProgress == false)
		{
			EndlessNightmareButton.gameObject.SetActive(wasVictory == true && endlessNightmareManager.HasComplete == false);
		}
    }

	#endregion

	#region Level Up

	/// <summary>
	/// Raises resolvingLevelUp and opens the panel the level grants. On a talent choice level,
	/// either single talents or talent packages are offered, depending on the class setting. A
	/// non-empty choice registers a callback and returns with the flag still raised, while an empty
	/// choice logs an error and falls through to the core talent check. A core talent level shows
	/// the core talents panel, indexed by the level's position in CoreTalentUnlockLevels. Any other
	/// level logs an error and clears the flag at once.
	/// </summary>
	public void BeginLevelUpResolution(int level)
    {
		resolvingLevelUp = true;

		if (PlayerClass.TalentPackageChoiceLevels.Contains(level))
		{
			if (runManager.CharacterClass.UnlockTalentsInsteadOfPackagesFromClassLevels == true)
            {
				List<Talent> choice = runManager.CharacterClass.GenerateClassLevelTalentChoice();
				if(choice.Count > 0)
                {
					ClassLevelTalentChoicePanel.DisplayChoice(choice);
					ClassLevelTalentChoicePanel.OnChoiceMade.AddListener(OnTalentChoiceMade);
					return;
                }
				else
                {
					Debug.LogError("Talent Choice level reached but no talents remained to be chosen.");
                }
            }
			else
            {
                List<TalentPackage> choice = runManager.CharacterClass.GenerateTalentPackageChoice();
                if (choice.Count > 0)
                {
                    TalentPackageChoicePanel.DisplayTalentPackageChoice(choice);
                    TalentPackageChoicePanel.OnTalentPackageChoiceMade.AddListener(OnTalentPackageChoiceMade);
                    return;
                }
                else
                {
                    Debug.LogError("Talent Package Choice level reached but no packages remained to be chosen.");
                }
            }
		}
		if (PlayerClass.CoreTalentUnlockLevels.Contains(level))
        {
			int index = PlayerClass.CoreTalentUnlockLevels.IndexOf(level);
			CoreTalentGainedPanel.ShowCoreTalentsGained(index);
			CoreTalentGainedPanel.OnCoreTalentsGainedDismissed.AddListener(OnCoreTalentsGainedPanelDismissed);

        }
		else
        {
			Debug.LogError("Level Reached but no event occured.");
			resolvingLevelUp = false;
        }
	}

	/// <summary>
	/// Each callback clears the flag that ProgressionGroupSequence waits on and removes itself,
	/// since a fresh listener is added for every level-up.
	/// </summary>
	private void OnCoreTalentsGainedPanelDismissed()
    {
		resolvingLevelUp = false;
		CoreTalentGainedPanel.OnCoreTalentsGainedDismissed.RemoveListener(OnCoreTalentsGainedPanelDismissed);
	}

	private void OnTalentPackageChoiceMade()
    {
		resolvingLevelUp = false;
		TalentPackageChoicePanel.OnTalentPackageChoiceMade.RemoveListener(OnTalentPackageChoiceMade);
	}
    private void OnTalentChoiceMade()
    {
        resolvingLevelUp = false;
        ClassLevelTalentChoicePanel.OnChoiceMade.RemoveListener(OnTalentChoiceMade);
    }
	#endregion

	public void OnOkPressed()
	{
		ClassProgressStub.enabled = false;

		// When a class was unlocked, its type name is saved as the previously selected class type
		// before the main menu loads.
		if (runManager.UnlockedPlayerClass != null)
        {
			SaveManager.SetPreviouslySelectedClassType(runManager.UnlockedPlayerClass.GetType().ToString());
		}
		SceneManager.LoadScene("MainMenu");
	}
    public void OnRetryPressed()
    {
		ReloadInGame();
    }
	public void OnNextMasteryPressed()
	{
		// Saves the current class type as the previously selected one, then reloads the game scene
		// through ReloadInGame.
		SaveManager.SetPreviouslySelectedClassType(runManager.CharacterClass.GetType().ToString());

        ReloadInGame();
	}
	public void OnEndlessModeSelectionPressed()
	{
		EndlessModeSelectPanel.Show();
	}
	/// <summary>
	/// Unlike the other buttons, both endless options continue in the current scene. Here the
	/// manager starts the mode, this panel and the selection panel hide, and the talent panel is
	/// shown with ShowFast(false).
	/// </summary>
	public void OnEndlessNightmarePressed()
    {
		endlessNightmareManager.StartEndlessNightmareMode();
		Hide();
		EndlessModeSelectPanel.Hide();

		talentPanel.ShowFast(false);
	}
	public void OnEndlessModePressed()
    {
		// Starts endless mode on the level manager and switches the environment back to its
		// in-game state.
		levelManager.BeginEndlessMode();
		Hide();
		EndlessModeSelectPanel.Hide();
		environmentManager.SetGameActive();

	}

    /// <summary>
    /// Run data is regenerated before the InGame scene loads, for both Retry and Next Mastery.
    /// </summary>
    private void ReloadInGame()
	{
		PlayerClass.RegenerateAllRunData();
		SceneManager.LoadScene("InGame");
	}
	/// <summary>
	/// Hiding also hides the statistics panel, which the tab buttons show separately from this
	/// panel.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		StatisticsPanel.Hide();
	}


}
