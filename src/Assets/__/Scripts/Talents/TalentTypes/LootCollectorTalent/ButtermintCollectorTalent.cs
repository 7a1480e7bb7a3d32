/*
 * Rare loot collector whose drop is a Buttermint candy. LootManager places it at the kill or
 * attack position that LootCollectorTalent passes in. The base chance is 0.03 before character
 * sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtermintCollectorTalent : LootCollectorTalent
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
            return "Buttermint Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Buttermint";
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
            // The 1 second shown here and the 1f passed into the localized suffix are separate
            // literals, so a change to the value must be made in both places.
            return "(Buttermints reduce the Cooldown of a random Ability by " + 1f.ToString() + " second)";
        }
    }

    /// <summary>
    /// Builds a fresh single-entry list on each call.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override string GetSuffix()
    {
        return string.Format( base.GetSuffix(), 1f );
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddButtermintCandyToLocation( position );
    }
}
