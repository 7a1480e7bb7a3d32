/*
 * Gives a chance of a free shop reroll when the last talent in a shop is bought. It listens to the
 * run manager's removed-from-shop event. It acts only when the removed talent is a shop or
 * crafting talent and the shop is then empty; in that case it rolls the chance, rerolls and
 * refunds.
 */
using UnityEngine;

public class HighRollerTalent : Talent
{
    #region Private Constants

    private const float PROC_CHANCE = 0.25f;

    #endregion

    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "High Roller";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you buy all Talents from a Shop you have a " + 100f * PROC_CHANCE + "% chance to reroll the shop for free";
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
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        runManager.OnTalentRemovedFromShop.AddListener(OnTalentRemovedFromShop);
    }
    #endregion

    #region Private Methods

    private void OnTalentRemovedFromShop(Talent talent)
    {
        if (!talent.IsShopOrCraftingTalent)
            return;

        if (!runManager.TalentShopContents.ShopIsEmpty)
            return;

        // Random.value lies between 0 and 1, so values above 0.25 return and roughly a quarter of
        // emptied shops get the reroll.
        if (Random.value > PROC_CHANCE)
            return;

        runManager.TalentShopContents.UseReroll(false);
        // The refund right after the reroll is what makes it free.
        runManager.TalentShopContents.RefundReroll();

        ProcTalent();
    }

    #endregion
}
