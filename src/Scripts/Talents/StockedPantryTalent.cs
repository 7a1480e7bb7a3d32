/*
 * On equip, adds HERBS_TO_ADD of each herb type to the player's resource when that resource is
 * Herbs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class StockedPantryTalent : Talent
{
    public override string ReferenceName
    {
        get { return "Stocked Pantry"; }
    }

    public override string Description
    {
        get { return "Gain " + HERBS_TO_ADD.ToString() + " of each Ingredient"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;
    private int HERBS_TO_ADD = 4; // <- EDITABLE

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), HERBS_TO_ADD);
    }

    public override void Equip()
    {
        Herbs herbs = playerUnit.Resource as Herbs;
        // Players whose resource isn't Herbs get nothing.
        if (herbs == null)
        {
            return;
        }

        // The loop casts 0 to 3 to HerbType, so it covers the four types with those values.
        for (int i = 0; i < 4; ++i)
        {
            herbs.ChangeHerbCount((HerbType)i, HERBS_TO_ADD, true);
        }
    }
}
