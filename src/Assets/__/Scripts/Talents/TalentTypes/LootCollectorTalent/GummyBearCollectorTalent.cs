/*
 * Rare loot collector that drops a Gummy Bear through LootManager at the position
 * LootCollectorTalent provides. The base chance is 0.03 before character sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class GummyBearCollectorTalent : LootCollectorTalent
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
            return "Gummy Bear Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Gummy Bear";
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
            // The 10 shown here and the 10f used in GetSuffix are independent literals, so both
            // must be edited together.
            return "(Gummy Bears grant " + 10f.ToString() + "% Ability Power until the end of the night)";
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    /// <summary>
    /// Fills argument 0 of the base suffix template with 10, the same figure AdditionalInfo shows.
    /// </summary>
    protected override string GetSuffix()
    {
        return string.Format( base.GetSuffix(), 10f );
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddGummyBearToLocation( position );
    }
}
