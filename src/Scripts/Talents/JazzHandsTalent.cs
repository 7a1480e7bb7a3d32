/// <summary>
/// Shortens reload time for each gold coin collected during a night and restores it when the next
/// reload completes. Every proc removes 5% of the reload time as it stands at that moment, so the
/// gains shrink as they stack. reloadTimeRemoved sums the removals so OnReloadComplete can add back
/// the exact amount. Coins collected outside a night are ignored before the base handling runs.
/// </summary>
public class JazzHandsTalent : OnLootCollectedTalent
{
    #region Private Constants

    private const float RELOAD_SPEED_INCREASE = .05f;

    #endregion

    #region Private Fields

    private float reloadTimeRemoved;

    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Jazz Hands";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you collect a Coin you gain " + RELOAD_SPEED_INCREASE * 100f + "% Reload Speed until your next Reload";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override float procChance
    {
        get
        {
            return 1f;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), RELOAD_SPEED_INCREASE * 100f);
    }

    #endregion

    #region PublicMethods 

    protected override bool IsValidLootObject(LootObject lootObject)
    {
        if (!base.IsValidLootObject(lootObject))
            return false;

        return lootObject is GoldCoinLootObject;
    }

    public override void Equip()
    {
        base.Equip();

        runManager.PlayerInstance.OnReloadComplete.AddListener(OnReloadComplete);
    }

    public override void ProcTalent()
    {
        if (!levelManager.NightInProgress)
            return;

        base.ProcTalent();

        // Example: a 2.0 reload loses 0.1 to become 1.9, then a second coin removes 0.095 to reach
        // 1.805; the next completed reload adds back 0.195.
        float reloadTimeRemovedSingle = RELOAD_SPEED_INCREASE * runManager.CharacterSheet.ReloadTime;
        reloadTimeRemoved += reloadTimeRemovedSingle;

        runManager.CharacterSheet.ReloadTime -= reloadTimeRemovedSingle;
    }

    #endregion

    #region Private Methods

    private void OnReloadComplete()
    {
        runManager.CharacterSheet.ReloadTime += reloadTimeRemoved;
        reloadTimeRemoved = 0f;
    }

    #endregion
}
