/*
 * Rare loot collector that drops a Cola Bottle through LootManager wherever LootCollectorTalent
 * reports a qualifying kill or attack. The base chance is 0.03 before character sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColaBottleCollectorTalent : LootCollectorTalent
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
            return "Cola Bottle Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Cola Bottle Candy";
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
            // The 0.05 here and in GetSuffix are separate literals, so they must be kept equal by
            // hand.
            return "(Cola Bottles grant " + 0.05f.ToString() + " Range until the end of the night)";
        }
    }

    /// <summary>
    /// Formats the base suffix template with 0.05 as argument 0 for the localized description.
    /// </summary>
    protected override string GetSuffix()
    {
        return string.Format( base.GetSuffix(), 0.05f );
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddColaBottleToLocation( position );
    }
}
