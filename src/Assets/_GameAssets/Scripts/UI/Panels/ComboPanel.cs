/*
 * Polls the run's combo level and count every frame and drives a combo readout from them: it is
 * shown while the level is above zero and hidden otherwise. Each frame's values are compared with
 * the ones stored from the last frame to decide when to pulse a label, tint every label toward the
 * level's color, or shake the panel and tint it with the broken color when a combo ends. Pulse and
 * color tweens are tracked per text in two dictionaries, so a new tween on a text first kills the
 * one already running there. The single shake tween lives in one field, so only one shake runs at
 * a time.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ComboPanel : Panel
{
    public TMP_Text CurrentComboCountText;
    public TMP_Text CurrentComboLevelNameText;
    public TMP_Text ComboInstanceText;
    public TMP_Text ComboExperienceBonusText;
    public TMP_Text TinyXText;

    public Color ComboBrokenColor = Color.red;
    /// <summary>
    /// When the level rises, this array is indexed by level minus one, so level 4 reads index 3. A
    /// level above the array length would index past its end, and index 0 doubles as the default
    /// text color.
    /// </summary>
    public Color[] ComboLevelColors = new Color[4];

    private Tween shakeTween;

    private Dictionary<TMP_Text, Tween> pulseTweensByTextInstance = new Dictionary<TMP_Text, Tween>();
    private Dictionary<TMP_Text, Tween> colorTweensByTextInstance = new Dictionary<TMP_Text, Tween>();
    private int previousComboCount;
    private int previousComboLevel;

    private LevelManager levelManager;
    private RunManager runManager;
    private Vector3 defaultPosition;

    public Color DefaultTextColor { get { return ComboLevelColors[0]; } }

    protected override void Awake()
    {
        base.Awake();
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        // The shake moves the transform, so this captured position is what the panel snaps back to
        // when a combo resumes.
        defaultPosition = transform.position;
    }

    protected override void Update()
    {
        base.Update();

        // Returning here skips the previous-value update below, so values from before the run
        // ended stay stored.
        if (levelManager.CurrentLevelPhase == LevelPhase.RunOver)
        {
            Hide();
            return;
        }

        int level = runManager.GetCurrentComboLevel();
        int count = runManager.GetCurrentComboCount();

        if (level > 0)
        {
            // An active combo cancels any shake left over from an earlier break and restores the
            // captured position, since a killed shake would otherwise leave the panel offset.
            if (shakeTween != null)
            {
                shakeTween.Kill();
                shakeTween = null;
            }
            transform.position = defaultPosition;

            Show();
            // At level 1 the colors are set instantly to the base color, which undoes the broken
            // tint left by the last break.
            if (level == 1)
            {
                ApplyColorToAllText(DefaultTextColor, 0.0f);
            }
        }
        else
        {
            // The shake and broken tint fire only on the frame the level drops from above zero to
            // zero, because previousComboLevel is set to zero just below. The broken tint is
            // applied only in the NightInProgress and WaitingForEnd phases.
            if (previousComboLevel > 0)
            {
                ApplyShake();
                if (levelManager.CurrentLevelPhase == LevelPhase.NightInProgress
                || levelManager.CurrentLevelPhase == LevelPhase.WaitingForEnd)
                {
                    ApplyColorToAllText(ComboBrokenColor);
                }
            }

            previousComboLevel = level;
            previousComboCount = count;
            Hide();
            return;
        }

        CurrentComboCountText.text = runManager.GetCurrentComboCount().ToString();
        CurrentComboLevelNameText.text = runManager.GetCurrentComboLevelName();
        ComboInstanceText.text = localizationManager.GetLocalizedValue("General-Kills") + "!";

        float experience_bonus = runManager.GetComboMeterExperienceBonusRatio(runManager.GetCurrentComboLevel());
        // A ratio of 0.25 gives 25, which the localized format string receives as its first
        // argument.
        int experience_bonus_percent = Mathf.RoundToInt(100.0f * experience_bonus);
        string bonus_text = localizationManager.GetLocalizedValue("General-BonusXP");
        ComboExperienceBonusText.text = string.Format(bonus_text, experience_bonus_percent.ToString());

        // A rise from 2 to 3 pulses the level name with scale 0.45 over 0.45 s and tweens all text
        // to ComboLevelColors[2] over the same time. Skipping levels, for example 1 to 3, still
        // gives a single pulse sized for the new level.
        if (level > previousComboLevel)
        {
            float scale = 0.15f * level;
            float duration = 0.15f * level;
            ApplyPulse(CurrentComboLevelNameText, scale, duration);
            ApplyColorToAllText(ComboLevelColors[level - 1], duration);
        }
        // A count increase always gets the same fixed 0.3 scale pulse over 0.15 s, whatever the
        // level.
        if (count > previousComboCount)
        {
            float scale = 0.3f;
            float duration = 0.15f;
            ApplyPulse(CurrentComboCountText, scale, duration);
        }

        previousComboLevel = level;
        previousComboCount = count;
    }

    private void ApplyColorToAllText(Color color, float duration = 0.25f)
    {
        // A duration of zero or less assigns the colors directly without creating any tweens.
        if (duration <= 0.0f)
        {
            CurrentComboCountText.color = color;
            CurrentComboLevelNameText.color = color;
            ComboInstanceText.color = color;
            ComboExperienceBonusText.color = color;
            TinyXText.color = color;
        }
        else
        {
            ApplyColor(CurrentComboCountText, color, duration);
            ApplyColor(CurrentComboLevelNameText, color, duration);
            ApplyColor(ComboExperienceBonusText, color, duration);
            ApplyColor(ComboInstanceText, color, duration);
            ApplyColor(TinyXText, color, duration);
        }
    }

    private void ApplyPulse(TMP_Text target_text, float strength = 0.3f, float duration = 0.15f, int vibrato = 3)
    {
        Tween tween;
        // The running pulse is killed and the scale reset to one before a new punch starts,
        // because a punch works around the current scale and a killed punch can leave the text
        // mid-scale.
        if (pulseTweensByTextInstance.ContainsKey(target_text))
        {
            tween = pulseTweensByTextInstance[target_text];
            tween.Kill();
            target_text.transform.localScale = Vector3.one;
            pulseTweensByTextInstance.Remove(target_text);
        }

        tween = target_text.transform.DOPunchScale(Vector3.one * strength, duration, vibrato);
        // This removes the entry only when the tween finishes on its own. Kill is called above
        // without completing, so the key is removed by hand there.
        tween.onComplete += delegate
        {
            pulseTweensByTextInstance.Remove(target_text);
        };
        // Add throws on a duplicate key; the removal above ensures there is none.
        pulseTweensByTextInstance.Add(target_text, tween);
    }

    private void ApplyColor(TMP_Text target_text, Color colour, float duration = 0.25f)
    {
        Tween tween;
        if (colorTweensByTextInstance.ContainsKey(target_text))
        {
            tween = colorTweensByTextInstance[target_text];
            // Unlike the pulse, the color is not reset, so the new tween starts from whatever
            // in-between color the killed one reached.
            tween.Kill();
            colorTweensByTextInstance.Remove(target_text);
        }

        tween = target_text.DOColor(colour, duration);
        tween.onComplete += delegate
        {
            colorTweensByTextInstance.Remove(target_text);
        };
        colorTweensByTextInstance.Add(target_text, tween);
    }

    private void ApplyShake()
    {
        // A shake already running is left alone, so quick repeated breaks do not stack offsets.
        if (shakeTween != null)
        {
            return;
        }

        // Arguments are duration 0.5 s, strength 3, vibrato 30, randomness 90, no snapping and
        // fade-out on.
        shakeTween = transform.DOShakePosition(0.5f, 3.0f, 30, 90, false, true);
        shakeTween.onComplete += delegate { shakeTween = null;  };
    }
}
