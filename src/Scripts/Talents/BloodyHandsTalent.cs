/*
 * Raises critical strike chance for each gold coin picked up during a night and takes the whole
 * gain back when the night ends. The loot base class decides when ProcTalent runs; this class
 * narrows it to GoldCoinLootObject with a procChance of 1. criticalStrikeChanceAdded keeps the
 * running total, so OnDayComplete, hooked to OnNightComplete, can subtract exactly what was added.
 */
using UnityEngine;
using UnityEngine.Events;

public class BloodyHandsTalent : OnLootCollectedTalent
{
    #region Private Constants

    private const float CRITICAL_STRIKE_CHANCE_GAIN = .01f;

    #endregion

    #region Private Fields

    private float criticalStrikeChanceAdded;

    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Bloody Hands";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you collect a Coin you gain " + 100f * CRITICAL_STRIKE_CHANCE_GAIN + "% Critical Strike Chance until the end of the Night";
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

    #endregion

    #region Public Methods

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * CRITICAL_STRIKE_CHANCE_GAIN);
    }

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
        // Coins picked up outside a night give nothing and never reach the base proc handling.
        if (!levelManager.NightInProgress)
            return;

        base.ProcTalent();

        criticalStrikeChanceAdded += CRITICAL_STRIKE_CHANCE_GAIN;

        runManager.CharacterSheet.CriticalStrikeChance += CRITICAL_STRIKE_CHANCE_GAIN;
    }

    #endregion

    #region Private Methods

    private void OnDayComplete()
    {
        // Example: seven coins in one night add 0.07, and this removes the same 0.07 before the
        // total is reset for the next night.
        runManager.CharacterSheet.CriticalStrikeChance -= criticalStrikeChanceAdded;
        criticalStrikeChanceAdded = 0f;
    }

    #endregion
}
