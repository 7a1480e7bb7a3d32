/*
 * A hex tooltip that reuses enemy-pack field names for its text and images. ShowHex fills name,
 * description, rarity, icon and colours from a Hex, and makes rarity and icon visible.
 * ShowLockedHex clears CurrentHex and shows a fixed warning with the wave number, hiding rarity
 * and icon and using the common talent tint. Each method sets visibility itself, so either can
 * follow the other on the same panel.
 */
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HexTooltipPanel : Panel
{
    public TMP_Text EnemyPackName;
    public TMP_Text EnemyPackDescription;
    public TMP_Text EnemyPackRarity;

    public Image EnemyPackIcon;

    public Image EnemyPackBacking;

    public Hex CurrentHex;

    public void ShowHex(Hex hex)
    {
        CurrentHex = hex;

        EnemyPackName.text = hex.Name;
        EnemyPackDescription.text = hex.Description;
        // Rarity is the enum member's name, not localized.
        EnemyPackRarity.text = hex.Rarity.ToString();

        EnemyPackIcon.sprite = hex.HexIcon;

        Color tint_color = Hex.GetColorForHex(hex);

        EnemyPackName.color = tint_color;
        EnemyPackDescription.color = tint_color;
        EnemyPackRarity.color = tint_color;

        EnemyPackIcon.color = tint_color;
        EnemyPackBacking.color = tint_color;

        EnemyPackRarity.gameObject.SetActive(true);
        EnemyPackIcon.gameObject.SetActive(true);

        Show();
    }

    public void ShowLockedHex(int wave_requirement)
    {
        CurrentHex = null;

        EnemyPackName.text = "Beware...";
        // A requirement of 10 reads "This Hex will appear after Wave 10".
        EnemyPackDescription.text = "This Hex will appear after Wave " + wave_requirement.ToString();

        EnemyPackRarity.gameObject.SetActive(false);
        EnemyPackIcon.gameObject.SetActive(false);

        // No hex is available for a colour, so the common talent tint is used for every element.
        Color tint_color = Talent.CommonTintColor;

        EnemyPackName.color = tint_color;
        EnemyPackDescription.color = tint_color;
        EnemyPackRarity.color = tint_color;

        EnemyPackIcon.color = tint_color;
        EnemyPackBacking.color = tint_color;

        Show();
    }
}
