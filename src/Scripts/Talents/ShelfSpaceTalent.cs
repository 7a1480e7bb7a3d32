/*
 * Sets the number of talents offered per shop to four when equipped.
 */
using UnityEngine;

public class ShelfSpaceTalent : Talent
{
    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Shelf Space";
        }
    }

    public override string Description
    {
        get
        {
            return "Shops now contain a 4th Talent";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        // Assigned rather than incremented, so the count ends at 4 whatever it was before and
        // however often this runs.
        runManager.CharacterSheet.TalentsPerShop = 4;
    }

    #endregion
}
