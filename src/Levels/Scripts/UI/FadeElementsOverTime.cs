/*
 * Reveals a list of CanvasGroups one by one. Trigger hides each element, lifts it by HeightOffset
 * and optionally locks its Button. Update then, after InitialDelay, starts a new
 * slide-back-and-fade-in every TimeBetweenFades seconds, restoring each button's saved
 * interactable state when its fade finishes. Triggering happens on Awake, when TargetPanel starts
 * showing, or through ManualTrigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using TMPro;

public class FadeElementsOverTime : MonoBehaviour
{
    public TriggerType TriggerType;

    public Panel TargetPanel;

    public float InitialDelay = 0f;
    public float TimeBetweenFades = 0.5f;
    public float FadeDuration = 0.5f;
    public float MoveDuration = 0.25f;

    public List<CanvasGroup> FadeElements;
    public float HeightOffset;
    public bool DisableButtons = false;

    /// <summary>
    /// Spacing between fade starts, not their sum.
    /// </summary>
    public float TotalFadeTime => TimeBetweenFades;

    private bool[] buttonInteractableStates;
    private Button[] elementButtons;
    private List<Vector3> startPositions = new List<Vector3>();
    private int previousIndex = -1;
    private float lastElementFadeStartTime;

    private float showTime;
    private bool showTriggered;

    private void Awake()
    {
        if (TriggerType == TriggerType.Awake)
        {
            Trigger();
        }
        // Needs TargetPanel assigned. Otherwise OnPanelShown never fires.
        if (TriggerType == TriggerType.OnPanelShown && TargetPanel != null)
        {
            TargetPanel.OnShownStarted.AddListener(Trigger);
        }
    }

    public void ManualTrigger()
    {
        if (TriggerType != TriggerType.Manual)
        {
            Debug.LogError("Trying to manually trigger fade elements when trigger type is: " + TriggerType);
            return;
        }

        Trigger();
    }

    private void Trigger()
    {
        elementButtons = new Button[FadeElements.Count];
        buttonInteractableStates = new bool[FadeElements.Count];

        for (int i = 0; i < FadeElements.Count; i++)
        {
            CanvasGroup element = FadeElements[i];
            element.alpha = 0f;
            // Start positions are appended in element order, so Update indexes them with
            // previousIndex.
            startPositions.Add(element.transform.localPosition);
            element.transform.localPosition += (Vector3.up * HeightOffset);

            elementButtons[i] = element.GetComponent<Button>();
            if (DisableButtons && elementButtons[i] != null)
            {
                // The prior interactable value is saved before locking, so the fade restores it
                // instead of forcing true.
                buttonInteractableStates[i] = elementButtons[i].interactable;
                elementButtons[i].interactable = false;
            }
        }

        showTime = Time.time;

        showTriggered = true;

        previousIndex = -1;
    }

    private void Update()
    {
        if (!showTriggered)
        {
            return;
        }

        if ((Time.time - showTime) < InitialDelay)
        {
            return;
        }

        // Stops after the last element. With an empty list, Count - 1 is -1 and matches the
        // initial previousIndex, so nothing runs.
        if (previousIndex >= FadeElements.Count - 1)
        {
            return;
        }

        // Before any fade, lastElementFadeStartTime is 0, so the first element starts once the
        // delay has passed. With 0.5 spacing, the next elements follow at least 0.5 seconds apart.
        if ((Time.time - lastElementFadeStartTime) < TotalFadeTime)
        {
            return;
        }

        previousIndex++;

        CanvasGroup element = FadeElements[previousIndex];
        Button element_button = elementButtons[previousIndex];

        element.transform.DOLocalMove(startPositions[previousIndex], FadeDuration, false);
        element.DOFade(1f, FadeDuration).onComplete += () =>
        {
            if (DisableButtons && element_button != null)
            {
                // The button's index is looked up again to find its saved state, which matches the
                // index used when it was locked.
                int index = elementButtons.ToList().IndexOf(element_button);
                element_button.interactable = buttonInteractableStates[index];
            }
        };
        lastElementFadeStartTime = Time.time;
    }
}
