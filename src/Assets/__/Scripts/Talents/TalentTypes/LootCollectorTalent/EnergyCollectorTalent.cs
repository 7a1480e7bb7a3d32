/*
 * Rare loot collector that drops a Battery through LootManager at the position LootCollectorTalent
 * hands to DropLoot. The base chance is 0.03 before character sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyCollectorTalent : LootCollectorTalent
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
            return "Energy Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Battery";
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
            // There is no GetSuffix override, so the localized text uses the base suffix with no
            // number filled in.
            return "(Batteries restore a charge to a random Ability)";
        }
    }

    /// <summary>
    /// Creates a new one-element list on each call rather than reusing one.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddBatteryToLocation( position );
    }
}
