/*
 * Shows the name and description of one mastery level, or hides itself for levels of 0 or below.
 * The currentLevel check skips repeated calls with the same value, which keeps per-frame calls
 * cheap. Unlocked levels take their text from MasteryManager lists; locked levels use localized
 * format strings.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MasteryLevelTooltip : Panel
{
    public TMP_Text MasteryLevelName;
    public TMP_Text MasteryLevelDescription;

    private int currentLevel;

    public void SetMasteryLevel(int level_index)
    {
        // currentLevel starts at 0, so a first call with 0 returns here without calling Hide.
        if (currentLevel == level_index)
        {
            return;
        }

        currentLevel = level_index;

        if (level_index <= 0)
        {
            Hide();
            return;
        }

        bool is_unlocked = SaveManager.GetHighestMasteryLevelUnlocked() >= level_index;

        List<string> mastery_names = MasteryManager.MasteryLevelNames();
        List<string> mastery_descriptions = MasteryManager.MasteryLevelDescriptions();

        if (is_unlocked)
        {
            // The lists are zero-based: level 1 reads element 0.
            MasteryLevelDescription.text = mastery_descriptions[level_index - 1];
            MasteryLevelName.text = mastery_names[level_index - 1];
        }
        else
        {
            string mastery_level_x_name = localizationManager.GetLocalizedValue("General-MasteryLevelX");

            MasteryLevelName.text = string.Format(mastery_level_x_name, level_index.ToString());

            string unlock_mastery_desc = localizationManager.GetLocalizedValue("General-CompleteARunToUnlockMastery");

            // The unlock text is formatted with the level below, so locked level 6 is shown with
            // 5.
            MasteryLevelDescription.text = string.Format(unlock_mastery_desc, (level_index - 1).ToString());
        }

        Show();
    }
}
