/*
 * Pays out 50 gold once on equip and adds one free reroll per shop to the character sheet. The
 * enhancement text is formatted with the sheet's current free reroll count, so it reflects every
 * source of free rerolls, not just this talent.
 */
using UnityEngine;

public class RollWithItTalent : Talent
{
    #region Private Constants

    private const int GOLD_TO_GAIN = 50;

    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Roll With It";
        }
    }

    public override string Description
    {
        get
        {
            return "Gain " + GOLD_TO_GAIN + " Gold. You gain a free Reroll in every Shop";
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, runManager.CharacterSheet.FreeRerollsPerShop);
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GOLD_TO_GAIN);
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        runManager.PlayerInstance.GainResource(GOLD_TO_GAIN);
        // Incremented rather than set, so free rerolls from several sources add together.
        runManager.CharacterSheet.FreeRerollsPerShop++;
    }

    public override void Unequip()
    {

    }

    #endregion
}
