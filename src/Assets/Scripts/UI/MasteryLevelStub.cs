/*
 * Represents one mastery-level button. SetMasteryLevel stores its number and caches the image and
 * colour manager. Refresh reads unlocked, completed and selected state from SaveManager to set
 * alpha, tint and connector visibility. Pointer events forward the level through UnityEvents, and
 * clicks are raised only while the level is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class MasteryLevelStub : ButtonStub, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_Text MasteryLevelNumber;

    public int Level = 0;

    public UnityEvent<int> OnHovered = new UnityEvent<int>();
    public UnityEvent<int> OnDehovered = new UnityEvent<int>();
    public UnityEvent<int> OnClick = new UnityEvent<int>();

    public List<Image> Connectors = new List<Image>();

    private Image image;
    private CanvasGroup canvasGroup;

    private bool masteryUnlocked;
    private bool masteryCompleted;

    private ColourManager colorManager;

    /// <summary>
    /// Reflects masteryUnlocked as of the last Refresh, so it stays false until Refresh has run at
    /// least once.
    /// </summary>
    protected override bool Available
    {
        get
        {
            return masteryUnlocked;
        }
    }

    /// <summary>
    /// Must run before Refresh, because Refresh uses the image and colour manager cached here.
    /// </summary>
    public void SetMasteryLevel(int _level)
    {
        Level = _level;
        MasteryLevelNumber.text = Level.ToString();

        if (image == null)
        {
            image = GetComponent<Image>();
        }

        if (colorManager == null)
        {
            colorManager = Manager.Get<ColourManager>();
        }
    }

    public void Refresh()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        masteryUnlocked = SaveManager.GetHighestMasteryLevelUnlocked() >= Level;
        // Completion is checked against the currently saved class's HighestMasteryBeaten, so
        // switching class changes the tint after the next Refresh.
        masteryCompleted = SaveManager.GetPreviouslySelectedClass().ClassData.HighestMasteryBeaten >= Level;

        int previously_selected_mastery_level = SaveManager.GetPreviouslySelectedMasteryLevel();

        // A locked level is dimmed to 0.25, its connectors are hidden and the tint step is
        // skipped.
        if (!masteryUnlocked)
        {
            canvasGroup.alpha = 0.25f;

            for(int i = 0; i < Connectors.Count; i++)
            {
                Connectors[i].enabled = false;
            }

            return;
        }

        // A completed level is tinted with the average of the ability colour and white, which is a
        // lighter shade of that colour.
        image.color = masteryCompleted ? (colorManager.GetGeneralAbilityColour() + Color.white) / 2f : Color.white;

        for (int i = 0; i < Connectors.Count; i++)
        {
            Image connector = Connectors[i];

            // Connectors lead toward the next level. For example, with Level 3, highest unlocked 5
            // and selected 4, the connector is enabled with alpha 1 and the stub gets alpha 1.
            connector.enabled = SaveManager.GetHighestMasteryLevelUnlocked() >= Level + 1;
            connector.color = new Color(connector.color.r, connector.color.g, connector.color.b, previously_selected_mastery_level >= Level + 1 ? 1f : 0.1f);
        }

        // Stubs at or below the selected level are fully opaque; those above it are shown at half
        // alpha.
        canvasGroup.alpha = previously_selected_mastery_level >= Level ? 1f : 0.5f;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnHovered.Invoke(Level);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnDehovered.Invoke(Level);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // The base click handling always runs, but listeners hear the click only for an unlocked
        // level.
        if (Available)
        {
            OnClick.Invoke(Level);
        }
    }
}
