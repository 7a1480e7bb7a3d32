using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rare loot collector that drops Gumball Candy through LootManager at the position
/// LootCollectorTalent passes to DropLoot. The base chance is 0.03 before character sheet
/// modifiers.
/// </summary>
public class GumballCollectorTalent : LootCollectorTalent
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
            return "Gumball Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Gumball Candy";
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
            // The 2 shown here and the 2f used in GetSuffix are separate literals, so updating one
            // without the other makes the two descriptions disagree.
            return "(Gumballs grant " + 2f.ToString() + "% Attack Speed until the end of the night)";
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    /// <summary>
    /// Supplies 2 as argument 0 of the base suffix template.
    /// </summary>
    protected override string GetSuffix()
    {
        return string.Format( base.GetSuffix(), 2f );
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddGumballCandyToLocation( position );
    }
}
