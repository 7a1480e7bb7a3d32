/*
 * Core talent that, when equipped, generates and enters the shop through the run manager, unless
 * ManuallyEnterShop is set and EnterShop is called directly instead.
 */
using UnityEngine;

[Category("Core")]
public class CashOutTalent : Talent
{
    public const float CASH_OUT_MINIMUM_HEIGHT = 750.0f;

    // this is here to allow us to cashout the very first layer to test it
    public bool ManuallyEnterShop = false;

    public override string ReferenceName
    {
        get
        {
            return "Cash Out";
        }
    }

    public override string Description
    {
        get
        {
            return "Enter the Shop and buy a Talent";
        }
    }

    public override TalentRarity Rarity => TalentRarity.Common;

    public override int Cost
    {
        get
        {
            // Free with insider trading. Unlike Alchemy's cost there is no null check here, so a
            // run manager must exist before this is read.
            return runManager.CharacterSheet.HasInsiderTrading ? 0 : base.Cost;
        }
    }

    public override void Equip()
    {
        if (ManuallyEnterShop)
        {
            return;
        }

        EnterShop();
    }    

    public override void Unequip()
    {
        
    }

    public void EnterShop()
    {
        runManager.GenerateAndEnterShop();
    }
}
