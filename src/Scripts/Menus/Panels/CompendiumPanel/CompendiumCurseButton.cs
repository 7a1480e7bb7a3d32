/*
 * A compendium tile for one curse that shows either the curse or a locked placeholder, and reports
 * its own index when clicked. SetCurse stores the lock state, curse and index that the curses
 * panel reads back. The CanvasGroup added in Awake is what the panel dims.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CompendiumCurseButton : ButtonStub
{
    public Image CurseBacking;
    public CanvasGroup CanvasGroup;
    public TMP_Text CurseName;
    public Image CurseImage;

    public EnemyDifficultyBonus Curse;
    public int ButtonIndex;

    public bool Locked;

    public UnityEvent<int> OnClicked = new();

    protected override void Awake()
    {
        base.Awake();

        CanvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        OnClicked.Invoke(ButtonIndex);
    }

    public void SetCurse(bool locked, EnemyDifficultyBonus curse, int index)
    {
        Locked = locked;
        Curse = curse;
        ButtonIndex = index;

        // The icon is always set; when locked it is only darkened to a half-transparent black
        // silhouette.
        CurseImage.sprite = curse.Icon;

        if (locked)
        {
            CurseBacking.color = Color.gray;

            CurseName.text = "???";
            CurseImage.color = new Color(0, 0, 0, 0.5f);
        }
        else
        {
            CurseBacking.color = Color.white;

            CurseName.text = curse.Name;
            CurseImage.color = Color.white;
        }
    }
}
