/*
 * Lets the player browse chromoprisms from the camera manager and pick one, either by mouse
 * through each button's click event or by gamepad through directional input in Update. Show reads
 * the current chromoprism from the camera manager and calls Refresh. Every pick, from a button or
 * from directional input, goes through OnChromoprismClicked, which saves unlocked choices and then
 * calls Refresh again. Refresh pairs button i with prism i, so the child order under
 * PrismButtonParent must match AllChromoprisms.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ChromoprismPanel : Panel
{
    private List<ChromoprismButton> PrismButtons = new List<ChromoprismButton>();
    public TMPro.TMP_Text PrismName;
    public TMPro.TMP_Text PrismDescription;
    public GameObject PrismButtonParent;
    public Button SelectButton;

    CameraManager cameraManager;

    /// <summary>
    /// The prism being shown, which may be locked, in which case it is viewed but not saved. Show
    /// and OnChromoprismClicked set it, and Refresh expects it to be non-null.
    /// </summary>
    Chromoprism currentChromoprism;

    protected override void Awake()
    {
        base.Awake();

        cameraManager = Manager.Get<CameraManager>();

        PrismButtons = PrismButtonParent.GetComponentsInChildren<ChromoprismButton>().ToList();

        for (int i = 0; i < PrismButtons.Count; i++)
        {
            PrismButtons[i].OnChromoprismClicked.AddListener(OnChromoprismClicked);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Hidden) return;

        if (InputManager.TalentedActionSet.Back.WasPressed)
        {
            Hide();
        }

        // If no button holds currentChromoprism, IndexOf gives -1, so AttackRight then jumps to
        // index 0 and AttackDown to index 1.
        ChromoprismButton currently_selected_chromo_button = PrismButtons.FirstOrDefault(b => b.Chromoprism == currentChromoprism);
        int currently_selected_button = PrismButtons.IndexOf(currently_selected_chromo_button);

        // Left and right step one button and up and down step two, as on a grid two buttons wide.
        // Each move needs the target index in range and its button active, so a hidden prism
        // blocks the move instead of being skipped.
        if (InputManager.TalentedActionSet.AttackRight.WasPressed &&
            PrismButtons.Count > currently_selected_button + 1 &&
            PrismButtons[currently_selected_button + 1].gameObject.activeInHierarchy)
        {
            OnChromoprismClicked(PrismButtons[currently_selected_button + 1].Chromoprism);
        }

        if (InputManager.TalentedActionSet.AttackLeft.WasPressed &&
            currently_selected_button > 0 &&
            PrismButtons[currently_selected_button - 1].gameObject.activeInHierarchy)
        {
            OnChromoprismClicked(PrismButtons[currently_selected_button - 1].Chromoprism);
        }

        if (InputManager.TalentedActionSet.AttackUp.WasPressed &&
            currently_selected_button > 1 &&
            PrismButtons[currently_selected_button - 2].gameObject.activeInHierarchy)
        {
            OnChromoprismClicked(PrismButtons[currently_selected_button - 2].Chromoprism);
        }

        if (InputManager.TalentedActionSet.AttackDown.WasPressed &&
            PrismButtons.Count > currently_selected_button + 2 &&
            PrismButtons[currently_selected_button + 2].gameObject.activeInHierarchy)
        {
            OnChromoprismClicked(PrismButtons[currently_selected_button + 2].Chromoprism);
        }
    }

    public override void Show()
    {
        base.Show();

        currentChromoprism = cameraManager.GetCurrentChromoprism();

        Refresh();
    }

    void Refresh()
    {
        List<Chromoprism> prisms = cameraManager.AllChromoprisms;

        for (int i = 0; i < PrismButtons.Count; i++)
        {
            ChromoprismButton button = PrismButtons[i];

            // Buttons past the end of the prism list, or whose prism is hidden, are turned off.
            if (i < prisms.Count && !prisms[i].Hidden)
            {
                button.gameObject.SetActive(true);
                button.SetChromoprism(prisms[i]);

                // With a gamepad, the current prism's button becomes the selection focus.
                if (InputManager.GamepadInputEnabled && prisms[i] == currentChromoprism)
                {
                    InitiallySelectedButton = button.GetComponent<Button>();
                    SelectInitiallySelectedButton();
                }
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }

        // This is a second pass, so the highlight uses the Chromoprism each button was just given.
        for (int i = 0; i < PrismButtons.Count; i++)
        {
            ChromoprismButton button = PrismButtons[i];

            button.SetSelectedState(button.Chromoprism == currentChromoprism);
        }

        // A locked prism shows its unlock requirement under a localized locked label instead of
        // its own name and description.
        if (currentChromoprism.Unlocked)
        {
            PrismName.text = currentChromoprism.Name;
            PrismDescription.text = currentChromoprism.Description;
        }
        else
        {
            PrismDescription.text = currentChromoprism.UnlockRequirement;
            PrismName.text = localizationManager.GetLocalizedValue("General-Locked");
        }
    }

    void OnChromoprismClicked(Chromoprism chromoprism)
    {
        // Only unlocked prisms are saved, by class name. Locked ones still become current so their
        // requirement can be read.
        if (chromoprism.Unlocked)
        {
            SaveManager.SetChromoprismReference(chromoprism.GetType().Name);
        }

        currentChromoprism = chromoprism;
        Refresh();
    }
}
