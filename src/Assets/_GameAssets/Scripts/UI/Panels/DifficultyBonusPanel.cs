/*
 * Displays one enemy difficulty bonus: its name, description, icon and rarity tint, or a blank,
 * dimmed state when given null. The panel is shown by default, and callers such as the day-end
 * summary push a bonus in through ShowDifficultyBonus. The rarity-to-color lookup is static so it
 * can be used without an instance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DifficultyBonusPanel : Panel
{
    private LevelManager levelManager;

    public Image DifficultyBonusIcon;
    public Image DifficultyBonusBacking;
    public TMP_Text BonusName;
    public TMP_Text BonusDescription;
    public TMP_Text Multiple;

    public override bool ShownByDefault => true;

    public void ShowDifficultyBonus(EnemyDifficultyBonus difficulty_bonus, int multiple = 0)
    {
        // A null bonus clears the texts, hides the backing and drops the alpha to 0.25. It returns
        // before the icon and colors are touched, so those keep the values from the last non-null
        // bonus.
        if (difficulty_bonus == null)
        {
            BonusName.text = "";
            BonusDescription.text = "";
        }
        else
        {
            BonusName.text = difficulty_bonus.Name;
            BonusDescription.text = difficulty_bonus.Description;
        }
        DifficultyBonusBacking.gameObject.SetActive(difficulty_bonus != null);
        canvasGroup.alpha = difficulty_bonus != null ? 1.0f : 0.25f;

        if (difficulty_bonus == null)
        {
            // Multiple is optional and null-checked wherever it is written.
            if (Multiple != null) Multiple.text = "";
            return;
        }

        // A bonus without an icon keeps whatever sprite was shown before.
        if (difficulty_bonus.Icon != null)
        {
            DifficultyBonusIcon.sprite = difficulty_bonus.Icon;
        }

        Color tint_color = GetColorForDifficultyBonus(difficulty_bonus);
        DifficultyBonusIcon.color = tint_color;
        DifficultyBonusBacking.color = tint_color;
        BonusName.color = tint_color;
        BonusDescription.color = tint_color;
        if (Multiple != null)
        {
            // A multiple of 3 shows "x3"; 0 or 1 shows nothing.
            if (multiple > 1)
            {
                Multiple.text = "x" + multiple.ToString();
            }
            else
            {
                Multiple.text = "";
            }
        }
    }

    public static Color GetColorForDifficultyBonus(EnemyDifficultyBonus difficulty_bonus)
    {
        // Any rarity not listed falls back to the common tint. The bonus must not be null here,
        // since its rarity is read directly.
        switch (difficulty_bonus.EnemyBonusRarity)
        {
            case TalentRarity.Common: return Talent.CommonTintColor;
            case TalentRarity.Rare: return Talent.RareTintColor;
            case TalentRarity.Epic: return Talent.EpicTintColor;
            case TalentRarity.Legendary: return Talent.LegendaryTintColor;
            case TalentRarity.Mythic: return Talent.MythicTintColor;
        }

        return Talent.CommonTintColor;
    }
}
