/// <summary>
/// Gives a chance to gain luck for each gold coin picked up during a night, and takes all of it
/// back when the night ends. procChance is 0.15, shown as 15% in the text, and only
/// GoldCoinLootObject pickups count. luckAdded totals the gains so OnDayComplete, hooked to
/// OnNightComplete, subtracts exactly what was added. Procs outside a night are dropped before the
/// base handling runs.
/// </summary>
public class HelpingHandsTalent : OnLootCollectedTalent
{
    #region Private Constants

    private const float LUCK_TO_ADD = .01f;

    #endregion

    #region Private Fields

    private float luckAdded;

    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Helping Hands";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you collect a Coin you have a " + (100f * procChance) + "% chance to gain " + LUCK_TO_ADD * 100f + "% Luck until the end of the Night";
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
            return .15f;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * procChance, LUCK_TO_ADD * 100f);
    }

    #endregion

    #region Public Methods

    protected override bool IsValidLootObject(LootObject lootObject)
    {
        if (!base.IsValidLootObject(lootObject))
            return false;

        return lootObject is GoldCoinLootObject;
    }

    public override void Equip()
    {
        base.Equip();

        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    public override void ProcTalent()
    {
        if (!levelManager.NightInProgress)
            return;

        base.ProcTalent();

        luckAdded += LUCK_TO_ADD;

        runManager.CharacterSheet.Luck += LUCK_TO_ADD;
    }

    #endregion

    #region Private Methods

    private void OnDayComplete()
    {
        // Example: three successful procs add 0.03 luck, which is removed here before the total
        // resets to 0.
        runManager.CharacterSheet.Luck -= luckAdded;
        luckAdded = 0f;
    }

    #endregion
}
