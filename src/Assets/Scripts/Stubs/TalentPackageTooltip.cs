/*
 * Tooltip panel that fills its name and description texts from a talent package, or with
 * locked-slot text when given null, and then shows itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TalentPackageTooltip : Panel
{
    [Header("Container Elements")]
    public TMP_Text TalentPackageName;

    public TMP_Text TalentPackageDescription;

    public GameObject BonusPackageInfo;

    /// <summary>
    /// Sets up the tooltip with info about the given Talent Package
    /// </summary>
    public void SetTalentPackage(TalentPackage talent_package, bool bonus_package = false)
    {
        // A null package stands for a locked slot, so the bonus info stays hidden whatever
        // bonus_package is.
        if (talent_package == null)
        {
            TalentPackageName.text = "Locked";
            TalentPackageDescription.text = "Increase class level to unlock this slot";

            BonusPackageInfo.gameObject.SetActive(false);
        }
        else
        {
            TalentPackageName.text = talent_package.DisplayName;
            TalentPackageDescription.text = talent_package.Description;

            BonusPackageInfo.gameObject.SetActive(bonus_package);
        }

        Show();
    }
}
