/*
 * Shows a grid of curse tiles and a detail area for the selected curse. Awake connects each tile's
 * click to the selection handler and builds gamepad navigation for a five-column grid. Show
 * creates one curse instance per tile from the curse type list and locks tiles whose type the save
 * has not discovered. It then selects the first tile, which dims the others and fills the detail
 * area.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CompendiumCursesPanel : Panel
{
    [Header("Buttons")]
    public List<CompendiumCurseButton> CurseButtons = new();

    [Header("Elite Info")]
    public TMP_Text CurseName;
    public Image CurseImage;
    public TMP_Text CurseDescription;

    const int CURSES_PER_ROW = 5;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < CurseButtons.Count; i++)
        {
            var button = CurseButtons[i];
            button.OnClicked.AddListener(OnEnemyIndexClicked);

            // For example, tile 7 sits at column 2, row 1. It links left to 6, right to 8, up to
            // 2, and down to 12 when the list is longer than 12.
            var x = i % CURSES_PER_ROW;
            var y = Mathf.FloorToInt(i / CURSES_PER_ROW);

            var uiButton = button.GetComponent<Button>();

            var nav = uiButton.navigation;

            // Left and right aren't wrapped.
            if(x > 0)
            {
                nav.selectOnLeft = CurseButtons[i - 1].GetComponent<Button>();
            }
            if (x < CURSES_PER_ROW - 1)
            {
                nav.selectOnRight = CurseButtons[i + 1].GetComponent<Button>();
            }

            // Up and down don't wrap either.
            if (y > 0)
            {
                nav.selectOnUp = CurseButtons[i - CURSES_PER_ROW].GetComponent<Button>();
            }
            if(i < CurseButtons.Count - CURSES_PER_ROW)
            {
                nav.selectOnDown = CurseButtons[i + CURSES_PER_ROW].GetComponent<Button>();
            }

            uiButton.navigation = nav;
        }
    }

    public override void Show()
    {
        base.Show();
        var discovered_curses = SaveManager.GetDiscoveredCurses();
        var all_curses = StatisticsUtility.GetAllCurseTypes();
        for (int i = 0; i < CurseButtons.Count; i++)
        {
            var button = CurseButtons[i];
            // Each type is created through its parameterless constructor, and tile order follows
            // the order of the curse type list.
            var curse = (EnemyDifficultyBonus)Activator.CreateInstance(all_curses[i]);

            // Discovery is matched against the curse type's full name string.
            if (!discovered_curses.Contains(curse.GetType().ToString()))
            {
                button.SetCurse(true, curse, i);
            }
            else
            {
                button.SetCurse(false, curse, i);
            }
        }

        OnEnemyIndexClicked(0);
    }

    private void OnEnemyIndexClicked(int index)
    {
        for (int i = 0; i < CurseButtons.Count; i++)
        {
            // Only the selected tile stays fully opaque; every other tile drops to half alpha.
            CurseButtons[i].CanvasGroup.alpha = i == index ? 1 : 0.5f;
        }

        var curse = CurseButtons[index].Curse;
        var locked = CurseButtons[index].Locked;

        if (curse == null) return;

        CurseImage.sprite = curse.Icon;

        CurseName.color = DifficultyBonusPanel.GetColorForDifficultyBonus(curse);
        CurseDescription.color = DifficultyBonusPanel.GetColorForDifficultyBonus(curse);

        if (locked)
        {
            CurseName.text = "???";
            CurseDescription.text = localizationManager.GetLocalizedValue("Compendium-CurseUnlock");
            CurseImage.color = new Color(0, 0, 0, 0.5f);
        }
        else
        {
            CurseName.text = curse.Name;
            CurseImage.color = Color.white;
            CurseDescription.text = curse.Description;
        }
    }
}
