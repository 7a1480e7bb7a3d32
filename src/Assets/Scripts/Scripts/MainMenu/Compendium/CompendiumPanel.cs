/*
 * Acts as the compendium's hub and shows one of its child panels at a time: the category buttons,
 * the class picker, the talent list or a category detail panel. Button handlers call FocusPanel
 * with the panel to open, which hides the others first. The Back action in Update walks up the
 * hierarchy: talents go to the class picker, any other child goes to the category buttons, and the
 * category buttons close the compendium.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompendiumPanel : Panel
{
    [Header("ParentStubs")]
    public Panel ObjectButtonPanel;
    public Panel ClassButtonPanel;
    public Panel TalentPanel;
    public Panel PortalPanel;
    public Panel EnemyPanel;
    public Panel ElitePanel;
    public Panel CursePanel;
    public Panel EnemyPackPanel;
    public Panel HexesPanel;

    /// <summary>
    /// CompendiumTalentsPanel returns this field as its TargetClass, so it has to hold the chosen
    /// class before that panel is shown.
    /// </summary>
    public PlayerClass MostRecentlyClickedClass;

    private List<Panel> allPanels;

    protected override void Awake()
    {
        base.Awake();

        // Unassigned panel fields stay in the list as null and are skipped by FocusPanel.
        allPanels = new List<Panel>
        {
            ObjectButtonPanel,
            ClassButtonPanel,
            TalentPanel,
            PortalPanel,
            EnemyPanel,
            ElitePanel,
            CursePanel,
            EnemyPackPanel,
            HexesPanel,
        };
    }

    protected override void Update()
    {
        base.Update();

        if(Hidden)
        {
            return;
        }

        if (InputManager.TalentedActionSet.Back.WasPressed)
        {
            if (ObjectButtonPanel.Shown)
            {
                Hide();
            }
            else if (TalentPanel.Shown)
            {
                FocusPanel(ClassButtonPanel);
            }
            else
            {
                FocusPanel(ObjectButtonPanel);
            }
        }
    }

    public override void Show()
    {
        base.Show();

        ReturnToObjectButtonPanel();
    }

    public override void Hide()
    {
        base.Hide();

        FocusPanel(null);
    }

    /// <summary>
    /// Asking for a panel that is already shown does nothing, so it is not hidden and shown again.
    /// Otherwise every child is hidden and then the requested one is shown. Passing null leaves
    /// them all hidden, which Hide relies on.
    /// </summary>
    public void FocusPanel(Panel panel)
    {
        if (panel != null && panel.Hidden == false)
        {
            return;
        }
        
        for(int i = 0; i < allPanels.Count; i++)
        {
            if(allPanels[i] == null)
            {
                continue;
            }

            allPanels[i].Hide();
        }

        if (panel != null)
        {
            panel.Show();
        }
    }

    public void ReturnToObjectButtonPanel()
    {
        FocusPanel(ObjectButtonPanel);
    }


    public void OnTalentsPressed()
    {
        FocusPanel(ClassButtonPanel);
    }

    public void OnClassPressed()
    {
        FocusPanel(TalentPanel);
    }


    public void OnPortalsPressed()
    {
        FocusPanel(PortalPanel);
    }


    public void OnEnemiesPressed()
    {
        FocusPanel(EnemyPanel);
    }


    public void OnCursesPressed()
    {
        FocusPanel(CursePanel);
    }


    public void OnElitesPressed()
    {
        FocusPanel(ElitePanel);
    }

    public void OnEnemyPacksPressed()
    {
        FocusPanel(EnemyPackPanel);
    }

    public void OnHexesPressed()
    {
        FocusPanel(HexesPanel);
    }
}
