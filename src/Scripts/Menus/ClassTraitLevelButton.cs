using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A small button that bands together a level requirement
/// with what Class Talent it grants
/// </summary>
public class ClassTraitLevelButton : ButtonStub
{
    public TMP_Text ClassTraitLevel;

    private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        base.Awake();
    }

    public void Refresh(int level_requirement, bool selected, bool unlocked)
    {
        ClassTraitLevel.text = level_requirement.ToString();

        // Selected gives 1, unlocked but not selected gives 0.5, and locked gives 0.1. Selected
        // wins even when locked.
        float opacity = 0;

        if (selected)
        {
            opacity = 1f;
        }
        else if (unlocked)
        {
            opacity = 0.5f;
        }
        else
        {
            opacity = 0.1f;
        }

        canvasGroup.alpha = opacity;
    }
}
