/*
 * Information and credits panel. While shown, the Back action hides it and returns selection to
 * the enter panel. When the Supporter Pack DLC is active, a special thanks button is shown, also
 * reachable through the Ability3 action, which crossfades the credits into a special thanks
 * message.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class InfoPanel : Panel
{
    public TMP_Text BestDayText;
    public TMP_Text HighestLevelText;

    public GameObject ResetDataButton;

    public EnterPanel EnterPanel;

    public GameObject SpecialThanksButton;
    public CanvasGroup Credits;
    public CanvasGroup SpecialThanksText;
    public TMP_Text SpecialThanksMessage;

    private DLCManager dlcManager;

    protected override void Awake()
    {
        base.Awake();

        dlcManager = Manager.Get<DLCManager>();
    }

    public override void Show()
    {
        base.Show();
        Credits.alpha = 1.0f;
        // Resetting on each show means the special thanks view from a previous visit does not
        // persist.
        SpecialThanksText.alpha = 0.0f;
    }

    protected override void Update()
    {
        base.Update();

        if (Hidden)
        {
            return;
        }

        if (InputManager.TalentedActionSet.Back.WasPressed)
        {
            Hide();
            EnterPanel.SelectInitiallySelectedButton();
        }

        // This is checked every frame, so the button follows the DLC state while the panel is
        // open.
        bool support_pack_active = dlcManager.DLCIsActive(DLCType.SupporterPack);
        SpecialThanksButton.SetActive(support_pack_active);
        if (support_pack_active)
        {
            if (InputManager.TalentedActionSet.Ability3.WasPressed)
            {
                OnSpecialThanksPressed();
            }
        }
    }

    public void OnSpecialThanksPressed()
    {
        Credits.DOFade(0.0f, 0.5f);
        SpecialThanksText.DOFade(1.0f, 0.5f);
        string credits_text = "";
        // Five localized entries, with key suffixes 0 to 4, are joined, each followed by a blank
        // line.
        const int max_name_count = 5;
        for (int i = 0; i < max_name_count; ++i)
        {
            string name_key = "Credits-SpecialThanks" + i.ToString();
            credits_text += localizationManager.GetLocalizedValue(name_key) + "\n\n";
        }
        SpecialThanksMessage.text = credits_text;
    }
}
