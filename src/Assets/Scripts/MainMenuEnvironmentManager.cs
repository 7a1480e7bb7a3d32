/*
 * Switches between two fog-and-lighting setups in the main menu. Whenever one of the two panels
 * starts showing, its matching setup is turned on and the other is turned off.
 */
using UnityEngine;

public class MainMenuEnvironmentManager : Manager
{
    public GameObject EnterPanelFogAndLighting;
    public GameObject CharacterSelectFogAndLighting;

    public Panel EnterPanel;
    public Panel CharacterSelectPanel;

    protected override void Awake()
    {
        base.Awake();

        // Subscribed in Awake, so both panels must be assigned before this object awakes.
        EnterPanel.OnShownStarted.AddListener(OnEnterPanelShown);
        CharacterSelectPanel.OnShownStarted.AddListener(OnCharacterSelectPanelShown);
    }

    private void OnEnterPanelShown()
    {
        EnterPanelFogAndLighting.SetActive(true);
        CharacterSelectFogAndLighting.SetActive(false);
    }

    private void OnCharacterSelectPanelShown()
    {
        EnterPanelFogAndLighting.SetActive(false);
        CharacterSelectFogAndLighting.SetActive(true);
    }
}
