/*
 * Plays UI sound effects in response to events from the UI, run, input and environment managers
 * and from save resets. Enable caches the managers and subscribes, and Disable removes the same
 * listeners. A button click picks its sound by a fixed order of checks on the clicked stub. Gate
 * buttons play at their own pitch and also advance two progress lists, which compare the pitches
 * played against the legendary and portal sequences and trigger an easter egg when a sequence is
 * matched in full. Talent rarities map to jingles, each built from the text-highlight sound
 * scheduled at set pitches and delays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;
using System.Linq;
using System;

public class UIAudioHandler : AudioHandler
{
    private UIManager uiManager;
    private TalentManager talentManager;
    private RunManager runManager;
    private InputManager inputManager;
    private EnvironmentManager environmentManager;

    public const string UI_AUDIO_FOLDER = "UI/";

    public const string BUTTON_CLICK_AUDIO_SUFFIX = "Click";
    public const string BUTTON_CLICK_FAILED_AUDIO_SUFFIX = "ClickFailed";
    public const string ROLLING_TEXT_ANIM_AUDIO_REFERENCE = "RollingTextAnimation";
    public const string TEXT_HIGHLIGHT_AUDIO_REFERENCE = "TalentClick";
    public const string SAVE_DATA_RESET_AUDIO_REFERENCE = "SaveDataReset";
    public const string TALENT_PACKAGE_TAKEOVER_AUDIO_REFERENCE = "TalentPackageTakeOver";
    public const string TALENT_STUB_REROLLED_AUDIO_REFERENCE = "TalentStubRerolled";

    /// <summary>
    /// Ten pitches played in this order for an ability-gain talent: rising then falling.
    /// </summary>
    private static List<PitchLevel> ultimateAbilityPitchLevelOrder = new List<PitchLevel>()
    {
        PitchLevel.VeryLow,
        PitchLevel.Low,
        PitchLevel.Medium,
        PitchLevel.High,
        PitchLevel.VeryHigh,
        PitchLevel.VeryHigh,
        PitchLevel.High,
        PitchLevel.Medium,
        PitchLevel.Low,
        PitchLevel.VeryLow
    };
    /// <summary>
    /// Serves as both the portal jingle's notes and the gate-button pattern for the Night20 easter
    /// egg, so editing it changes both.
    /// </summary>
    private static List<PitchLevel> portalPitchLevelOrder = new List<PitchLevel>()
    {
        PitchLevel.VeryHigh,
        PitchLevel.VeryHigh,
        PitchLevel.High,
        PitchLevel.High,
        PitchLevel.Medium,
        PitchLevel.Medium,
        PitchLevel.Low,
        PitchLevel.Low,
        PitchLevel.VeryLow,
        PitchLevel.VeryLow
    };
    /// <summary>
    /// Serves as both the legendary jingle's notes and the gate-button pattern for the
    /// unlock-everything easter egg, so editing it changes both.
    /// </summary>
    private static List<PitchLevel> legendaryPitchLevelOrder = new List<PitchLevel>()
    {
        PitchLevel.VeryLow,
        PitchLevel.Low,
        PitchLevel.Medium,
        PitchLevel.Low,
        PitchLevel.Medium,
        PitchLevel.High,
        PitchLevel.Medium,
        PitchLevel.High,
        PitchLevel.VeryHigh,
        PitchLevel.VeryHigh
    };
    /// <summary>
    /// Notes of the mythic jingle, indexed 0 to 9 by PlayMythicJingle.
    /// </summary>
    private static List<PitchLevel> mythicPitchLevelOrder = new List<PitchLevel>()
    {
        PitchLevel.Medium,
        PitchLevel.VeryLow,
        PitchLevel.Low,
        PitchLevel.Medium,
        PitchLevel.VeryLow,
        PitchLevel.Low,
        PitchLevel.High,
        PitchLevel.VeryLow,
        PitchLevel.Low,
        PitchLevel.VeryHigh
    };

    public override void Enable()
	{
        uiManager = Manager.Get<UIManager>();
        runManager = Manager.Get<RunManager>();
        inputManager = Manager.Get<InputManager>();
        environmentManager = Manager.Get<EnvironmentManager>();

        // Without a UIManager nothing is subscribed, including the run, input, environment and
        // save events.
        if (uiManager == null) { return; }

        uiManager.OnButtonClicked.AddListener(OnButtonClicked);
        uiManager.OnButtonClickFailed.AddListener(OnButtonClickFailed);
        uiManager.OnRollingTextAnimated.AddListener(OnRollingTextAnimated);
        uiManager.OnTextHighlighted.AddListener(OnTextHighlighted);
        uiManager.OnTalentsTalentPackageTakeOverBegun.AddListener(OnTalentPackageTakeOverBegun);
        uiManager.OnTalentStubRerolled.AddListener(OnTalentStubRerolled);

        uiManager.OnTalentSoundEmulated.AddListener(PlayTalentSoundOfRarity);
        uiManager.OnButtonSoundEmulated.AddListener(EmulateButtonSound);

        if (runManager != null)
        {
            runManager.OnTalentLearntFromClan.AddListener(OnTalentLearntFromClan);
        }

        if (inputManager != null)
        {
            inputManager.OnRobotPieceClicked.AddListener(OnRobotPieceClicked);
        }

        if (environmentManager != null)
        {
            environmentManager.OnRobotCompleted.AddListener(OnRobotCompleted);
            environmentManager.OnRobotPieceAdded.AddListener(OnRobotPieceAdded);
            environmentManager.OnRobotPieceRejected.AddListener(OnRobotPieceRejected);
        }

        // SaveManager is used through a static event, so no instance lookup is needed.
        SaveManager.OnSaveDataReset.AddListener(OnSaveDataReset);
    }

	public override void Disable()
	{
		// Mirrors Enable's early return. When there is no UIManager, nothing was added, so nothing
		// is removed.
		if(uiManager == null) { return; }

        uiManager.OnButtonClicked.RemoveListener(OnButtonClicked);
        uiManager.OnButtonClickFailed.RemoveListener(OnButtonClickFailed);
        uiManager.OnRollingTextAnimated.RemoveListener(OnRollingTextAnimated);
        uiManager.OnTextHighlighted.RemoveListener(OnTextHighlighted);
        uiManager.OnTalentsTalentPackageTakeOverBegun.RemoveListener(OnTalentPackageTakeOverBegun);
        uiManager.OnTalentStubRerolled.RemoveListener(OnTalentStubRerolled);

        uiManager.OnTalentSoundEmulated.RemoveListener(PlayTalentSoundOfRarity);
        uiManager.OnButtonSoundEmulated.RemoveListener(EmulateButtonSound);

        if (runManager != null)
        {
            runManager.OnTalentLearntFromClan.RemoveListener(OnTalentLearntFromClan);
        }

        if (inputManager != null)
        {
            inputManager.OnRobotPieceClicked.RemoveListener(OnRobotPieceClicked);
        }

        if(environmentManager != null)
        {
            environmentManager.OnRobotCompleted.RemoveListener(OnRobotCompleted);
            environmentManager.OnRobotPieceAdded.RemoveListener(OnRobotPieceAdded);
            environmentManager.OnRobotPieceRejected.RemoveListener(OnRobotPieceRejected);
        }

        SaveManager.OnSaveDataReset.RemoveListener(OnSaveDataReset);
    }

    private void OnRobotPieceClicked(RobotPiece robot_piece)
    {
        // A null stub routes to the default button click at a random pitch.
        OnButtonClicked(null);
    }
    private void OnRobotPieceAdded()
    {
        // Adding a robot piece reuses the rare jingle, and completing a robot reuses the legendary
        // one.
        PlayTalentSoundOfRarity(TalentRarity.Rare);
    }
    private void OnRobotPieceRejected()
    {
        // The failed-click sound is built from the fixed "Button" reference, since there is no
        // stub to supply one.
        audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + "Button" + BUTTON_CLICK_FAILED_AUDIO_SUFFIX, 1f, PitchLevel.Medium);
    }
    private void OnRobotCompleted()
    {
        PlayTalentSoundOfRarity(TalentRarity.Legendary);
    }
    private void OnSaveDataReset()
    {
        audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + SAVE_DATA_RESET_AUDIO_REFERENCE, 1f, PitchLevel.Medium);
    }
    private void OnTalentPackageTakeOverBegun()
    {
        audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + TALENT_PACKAGE_TAKEOVER_AUDIO_REFERENCE, 1f, PitchLevel.Medium);
    }
    private void OnTalentStubRerolled()
    {
        audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + TALENT_STUB_REROLLED_AUDIO_REFERENCE, 1f, PitchLevel.Medium);
    }

    private void OnTalentLearntFromClan(Talent talent)
    {
        if(talent == null) { return; }

        // Ability-gain talents always get the ten-note ultimate jingle, whatever their rarity.
        if(talent is AbilityGainTalent)
        {
            PlayUltimateAbilityJingle();
            return;
        }

        PlayTalentSoundOfRarity(talent.Rarity);
    }

    #region OnButtonClicked

    /// <summary>
    /// The checks run in a fixed order and the first match wins: null, epic emulation, ability
    /// emulation, door, in-game tree talent, gate, then the default click.
    /// </summary>
    private void OnButtonClicked(ButtonStub button_stub)
    {
        if (button_stub == null) { audioManager.PlaySoundEffectAtRandomPitch(UI_AUDIO_FOLDER + "Button" + BUTTON_CLICK_AUDIO_SUFFIX); return; }

        if(button_stub.EmulateEpicTalentSound) { PlayEpicJingle(button_stub); return; }
        if(button_stub.EmulateAbilityTalentSound) { PlayAbilityJingle(button_stub); return; }
        if (button_stub is DoorButtonStub)
        {
            // Doors use their own reference and a fixed VeryLow pitch instead of a random one.
            audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + button_stub.Reference + BUTTON_CLICK_AUDIO_SUFFIX, 1f, PitchLevel.VeryLow);
            return;
        }
        if(gameflowManager.IsInGame && button_stub is TreeTalentStub tree_talent_stub)
        {
            if(tree_talent_stub.TargetTalent.IsAbilityTalent) { PlayAbilityJingle(tree_talent_stub); return; }
            // A rarity with no jingle leaves did_play false, so a tree talent stub falls through
            // to the later checks. A plain tree stub then ends at the default random-pitch click.
            PlayTalentSoundOfRarity(tree_talent_stub.TargetTalent.Rarity, out bool did_play);
            if(did_play) { return; }
        }
        if (button_stub is GateButtonStub gate_button_stub)
        {
            PitchLevel pitch_level = gate_button_stub.PitchLevel;
            audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + button_stub.Reference + BUTTON_CLICK_AUDIO_SUFFIX, 1f, pitch_level);

            #region Unlock Everything

            // The progress list's Count is the index of the next expected pitch. For example,
            // after VeryLow and Low the count is 2, so Medium is expected next. The list is
            // cleared on reaching 10, so the index never passes 9.
            if(legendaryPitchLevelOrder[gateButtonPitchLevelsPlayedInCorrectOrder.Count] == pitch_level)
            {
                gateButtonPitchLevelsPlayedInCorrectOrder.Add(pitch_level);
                if(gateButtonPitchLevelsPlayedInCorrectOrder.Count == legendaryPitchLevelOrder.Count)
                {
                    TriggerUnlockEverythingEasterEgg(button_stub);
                    gateButtonPitchLevelsPlayedInCorrectOrder.Clear();
                }
            }
            else
            {
                // After a miss, the progress is reset and the same press is tested as the first
                // note. For example, VeryLow, Low, VeryLow leaves a count of 1, not 0.
                gateButtonPitchLevelsPlayedInCorrectOrder.Clear();
                if(legendaryPitchLevelOrder[gateButtonPitchLevelsPlayedInCorrectOrder.Count] == pitch_level)
                {
                    gateButtonPitchLevelsPlayedInCorrectOrder.Add(pitch_level);
                }
            }

            #endregion

            #region Night20

            // Tracked independently of the legendary pattern, so one gate press can advance both
            // sequences.
            if (portalPitchLevelOrder[gateButtonPitchLevelsPlayedInCorrectPortalOrder.Count] == pitch_level)
            {
                gateButtonPitchLevelsPlayedInCorrectPortalOrder.Add(pitch_level);
                if(gateButtonPitchLevelsPlayedInCorrectPortalOrder.Count == portalPitchLevelOrder.Count)
                {
                    TriggerNight20EasterEgg(button_stub);
                    gateButtonPitchLevelsPlayedInCorrectPortalOrder.Clear();
                }
            }
            else
            {
                // Uses the same reset-and-retest rule as the legendary sequence.
                gateButtonPitchLevelsPlayedInCorrectPortalOrder.Clear();

                if (portalPitchLevelOrder[gateButtonPitchLevelsPlayedInCorrectPortalOrder.Count] == pitch_level)
                {
                    gateButtonPitchLevelsPlayedInCorrectPortalOrder.Add(pitch_level);
                }
            }

            #endregion
        }
        else { audioManager.PlaySoundEffectAtRandomPitch(UI_AUDIO_FOLDER + button_stub.Reference + BUTTON_CLICK_AUDIO_SUFFIX); }
    }

    /// <summary>
    /// Plays a single highlight note immediately at the pitch that was requested.
    /// </summary>
    private void EmulateButtonSound(PitchLevel pitch_level)
    {
        PlayButtonClickSoundAfterDelay(null, pitch_level, 0);
    }

    #region Talent Level Sounds

    private void PlayTalentSoundOfRarity(TalentRarity rarity)
    {
        PlayTalentSoundOfRarity(rarity, out bool did_play);
    }

    /// <summary>
    /// The checks are separate ifs, but a rarity equals at most one value, so at most one jingle
    /// plays. did_play is true only for the six rarities listed here.
    /// </summary>
    private void PlayTalentSoundOfRarity(TalentRarity rarity, out bool did_play)
    {
        did_play = false;

        if (rarity == TalentRarity.Rare) { PlayRareJingle(null); did_play = true; }
        if (rarity == TalentRarity.Epic) { PlayEpicJingle(null); did_play = true; }
        if (rarity == TalentRarity.Legendary) { PlayLegendaryJingle(null); did_play = true; }
        if (rarity == TalentRarity.Mythic) { PlayMythicJingle(null); did_play = true; }
        if (rarity == TalentRarity.TalentPackage) { PlayTalentPackageJingle(null); did_play = true; }
        if(rarity == TalentRarity.Portal) { PlayPortalJingle(null); did_play = true; }
    }

    #endregion

    #region Easter Eggs

    private void TriggerUnlockEverythingEasterEgg(ButtonStub button_stub)
    {
        PlayLegendaryJingle(button_stub);
        // Records mastery level 30 as the highest unlocked, right after the legendary jingle is
        // scheduled.
        SaveManager.SetHighestMasteryLevelUnlocked(30);
    }

    private void TriggerNight20EasterEgg(ButtonStub button_stub)
    {
        MainMenuManager main_menu_manager = Manager.Get<MainMenuManager>();
        // Does nothing where no MainMenuManager is registered.
        if(main_menu_manager == null) { return; }
        main_menu_manager.ExecuteNight20MusicEasterEgg();
    }

    #endregion

    #region Musical Sequences

    private void PlayUltimateAbilityJingle()
    {
        // Ten notes spaced 0.15 s apart, ending 1.35 s after the first.
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[0], 0.0f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[1], 0.15f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[2], 0.3f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[3], 0.45f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[4], 0.6f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[5], 0.75f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[6], 0.9f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[7], 1.05f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[8], 1.2f);
        PlayButtonClickSoundAfterDelay(null, ultimateAbilityPitchLevelOrder[9], 1.35f);
    }

    private void PlayAbilityJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.0f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.High, 0.15f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.VeryHigh, 0.30f);
    }

    private void PlayRareJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.VeryLow, 0.0f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Low, 0.15f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.3f);
    }

    private void PlayTalentPackageJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.0f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.High, 0.15f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.3f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.High, 0.45f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.6f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.VeryHigh, 0.75f);
    }

    private void PlayPortalJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[0], 0.0f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[1], 0.15f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[2], 0.3f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[3], 0.45f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[4], 0.6f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[5], 0.75f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[6], 0.9f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[7], 1.05f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[8], 1.2f);
        PlayButtonClickSoundAfterDelay(button_stub, portalPitchLevelOrder[9], 1.35f);
    }

    private void PlayEpicJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.VeryLow, 0.0f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Low, 0.15f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.3f);
        // A 0.2 s gap separates the first three notes from the last two.
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Low, 0.5f);
        PlayButtonClickSoundAfterDelay(button_stub, PitchLevel.Medium, 0.65f);
    }

    private void PlayLegendaryJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[0], 0.0f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[1], 0.15f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[2], 0.30f);
        // The notes fall in groups with 0.3 s gaps, at 0.30, 0.90 and 1.50 s.
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[3], 0.60f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[4], 0.75f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[5], 0.90f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[6], 1.20f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[7], 1.35f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[8], 1.50f);
        PlayButtonClickSoundAfterDelay(button_stub, legendaryPitchLevelOrder[9], 1.75f);
    }

    private void PlayMythicJingle(ButtonStub button_stub)
    {
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[0], 0.0f);
        // The first note is followed by a 0.3 s gap, and a second 0.3 s gap comes before the fifth
        // note.
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[1], 0.30f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[2], 0.45f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[3], 0.60f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[4], 0.90f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[5], 1.05f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[6], 1.20f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[7], 1.35f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[8], 1.50f);
        PlayButtonClickSoundAfterDelay(button_stub, mythicPitchLevelOrder[9], 1.75f);
    }

    private void PlayButtonClickSoundAfterDelay(ButtonStub button_stub, PitchLevel pitch_level, float delay)
    {
        // Every scheduled note uses the "TalentClick" highlight clip at volume 1, so the jingles
        // differ only in pitch and timing.
        audioManager.PlaySoundEffectWithDelay(UI_AUDIO_FOLDER + TEXT_HIGHLIGHT_AUDIO_REFERENCE, delay, 1.0f, pitch_level);
    }

    #endregion

    #endregion

    private void OnButtonClickFailed(ButtonStub button_stub)
    {
        // Uses the stub's reference plus "ClickFailed", always at Medium pitch.
        audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + button_stub.Reference + BUTTON_CLICK_FAILED_AUDIO_SUFFIX, 1f, PitchLevel.Medium);
    }
    private void OnRollingTextAnimated()
    {
        audioManager.PlaySoundEffect(UI_AUDIO_FOLDER + ROLLING_TEXT_ANIM_AUDIO_REFERENCE, 1f, PitchLevel.Medium);
    }
    private void OnTextHighlighted()
    {
        // Shares its clip with the jingle notes, but plays at a random pitch.
        audioManager.PlaySoundEffectAtRandomPitch(UI_AUDIO_FOLDER + TEXT_HIGHLIGHT_AUDIO_REFERENCE);
    }

    /// <summary>
    /// Pitches matched so far against legendaryPitchLevelOrder. It never holds more than 9 between
    /// presses.
    /// </summary>
    private List<PitchLevel> gateButtonPitchLevelsPlayedInCorrectOrder = new List<PitchLevel>();
    /// <summary>
    /// Pitches matched so far against portalPitchLevelOrder, following the same rules as the list
    /// above.
    /// </summary>
    private List<PitchLevel> gateButtonPitchLevelsPlayedInCorrectPortalOrder = new List<PitchLevel>();
}
