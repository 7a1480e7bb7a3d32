/*
 * Rare loot collector that drops Clover Candy through LootManager at the position supplied by
 * LootCollectorTalent. The base chance is 0.03 before character sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloverCollectorTalent : LootCollectorTalent
{
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Clover Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Clover Candy";
        }
    }

    public override float BaseDropChance
    {
        get
        {
            return 0.03f;
        }
    }

    protected override string AdditionalInfo
    {
        get
        {
            // The 2 shown here and the 2f given to the localized suffix are independent literals,
            // so both must change together.
            return "(Clovers grant " + 2f.ToString() + "% Critical Strike chance until the end of the night)";
        }
    }

    /// <summary>
    /// Fills argument 0 of the base suffix template with 2, matching the plain-text AdditionalInfo.
    /// </summary>
    protected override string GetSuffix()
    {
        return string.Format( base.GetSuffix(), 2f );
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddCloverCandyToLocation( position );
    }
}
