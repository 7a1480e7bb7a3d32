/*
 * One name-and-description line inside a tooltip, shown and hidden instantly by the tooltip that
 * owns it. Its text animator advances each frame only while the line is shown.
 */
using Febucci.UI;
using TMPro;
using UnityEngine;

public class AdditionalInfoTooltipPanel : Panel
{
    public TextAnimator_TMP TextAnimator;
    public TMP_Text NameAndDescriptionText;

    public void HideAdditionalInfo()
    {
        HideFast();
    }

    public void SetAdditionalInfo(string name, string description)
    {
        ShowFast();

        // With no name, only the description is shown, and null becomes empty. Otherwise the text
        // reads "name - description".
        if (string.IsNullOrEmpty(name))
        {
            NameAndDescriptionText.text = description ?? "";
        }
        else
        {
            NameAndDescriptionText.text = name + " - " + description;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Shown)
        {
            TextAnimator.Animate(Time.deltaTime);
        }
    }
}
