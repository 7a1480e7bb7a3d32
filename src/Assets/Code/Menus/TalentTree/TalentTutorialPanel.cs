/*
 * Shows the basic click hint under the talent tree until more than 25 talents have been bought in
 * the run, then the hint about holding shift. The text is set every frame, using the run manager
 * fetched in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class TalentTutorialPanel : MonoBehaviour
{
    public TMP_Text TutorialText;

    private const string BASIC_TUTORIAL = "(Click A Talent To Learn It)";

    private const string ADVANCED_TUTORIAL = "(Hold shift to hide purchased talents)";

    private RunManager runManager;

    private void Start()
    {
        runManager = Manager.Get<RunManager>();
    }

    private void Update()
    {
        if (runManager.PurchasedTalentCount > 25)
        {
            TutorialText.text = ADVANCED_TUTORIAL;
        }
        else
        {
            TutorialText.text = BASIC_TUTORIAL;
        }
    }
}
