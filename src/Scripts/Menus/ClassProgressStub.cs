/*
 * Redraws the name, description, level and experience bar of a class every frame. It uses the
 * RunManager's class when a RunManager is present, and the saved selection otherwise. For a locked
 * class it shows the unlock description, adds a "(Locked)" suffix, and swaps the experience bar
 * for the warning text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays information in a panel about the class the player
/// has selected as well as its mastery rank progress
/// </summary>
public class ClassProgressStub : MonoBehaviour
{
    public TMP_Text ClassName;
    public TMP_Text ClassDescription;
    public TMP_Text ClassLevel;
    public TMP_Text LockedClassWarning; //only show the warning about how the class is locked if it is

    public Slider ClassExperienceBar;
    private CanvasGroup experienceBarCanvasGroup;

    /// <summary>
    /// When set, the level text and bar value come from the two override fields instead of the
    /// class.
    /// </summary>
    public bool Overriden;
    public int LevelOverride;
    public float ExperienceRatioIntoLevelOverride;

    public PlayerClass CurrentlySelectedClass
    {
        get
        {
            // A null runManager means no run is in progress here, so the saved menu selection is
            // shown instead.
            if (runManager != null)
            {
                return runManager.CharacterClass;
            }
            return SaveManager.GetPreviouslySelectedClass();
        }
    }

    private RunManager runManager;

    void Awake()
    {
        runManager = Manager.Get<RunManager>();
        // The CanvasGroup is on the slider's own object, so toggling its gameObject shows or hides
        // the whole bar.
        experienceBarCanvasGroup = ClassExperienceBar.GetComponent<CanvasGroup>();
    }

    void Update()
    {
        PlayerClass currentClass = CurrentlySelectedClass;

        if (currentClass.Unlocked)
        {
            ClassName.text = currentClass.DisplayName;
            ClassDescription.text = currentClass.Description;
        }
        else
        {
            ClassName.text = currentClass.DisplayName + " (Locked)";
            ClassDescription.text = currentClass.UnlockDescription;
        }

        // The early return also skips the bar and warning visibility toggles, which keep whatever
        // state they were last given.
        if (Overriden)
        {
            ApplyOverridenStats();
            return;
        }

        ClassLevel.text = currentClass.Level.ToString();
        ClassExperienceBar.value = currentClass.ExperienceIntoLevelRatio;

        experienceBarCanvasGroup.gameObject.SetActive(currentClass.Unlocked);
        LockedClassWarning.gameObject.SetActive(!currentClass.Unlocked);
    }

    void ApplyOverridenStats()
    {
        ClassLevel.text = LevelOverride.ToString();
        ClassExperienceBar.value = ExperienceRatioIntoLevelOverride;
    }
}
