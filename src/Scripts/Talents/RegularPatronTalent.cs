/*
 * Sends the player into a shop after each night. When the day-end panel starts hiding, it counts a
 * proc, sets the shop panel to show fast, enters a generated shop and listens for the exit to undo
 * the fast setting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class RegularPatronTalent : Talent
{
    private TalentPanel talentPanel;

    public override string ReferenceName
    {
        get { return "Regular Patron"; }
    }

    public override string Description
    {
        get { return "At the end of each Night you Enter the Shop"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatCrawleyChallenge);

    public override void Equip()
    {
        UIManager ui_manager = Manager.Get<UIManager>();
        talentPanel = ui_manager.GetPanel<TalentPanel>();

        talentPanel.DayEndPanel.OnHiddenStarted.AddListener(OnDayEndPanelHidden);
    }

    private void OnDayEndPanelHidden()
    {
        ProcTalent();

        talentPanel.TalentShopPanel.ShouldShowFast = true;
        runManager.GenerateAndEnterShop();
        // The exit listener is added after entering, so it responds to leaving this shop.
        runManager.OnShopExit.AddListener(OnShopExit);
    }

    private void OnShopExit()
    {
        talentPanel.TalentShopPanel.ShouldShowFast = false;
        // The exit listener removes itself, so each shop visit adds and removes exactly one.
        runManager.OnShopExit.RemoveListener(OnShopExit);
    }
}
