/*
 * Rare loot collector that drops a Spark through LootManager at the position LootCollectorTalent
 * reports. The base chance is 0.03 before character sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparkCollectorTalent : LootCollectorTalent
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
            return "Spark Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Spark";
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
            // This plain text has no number in it, and there is no GetSuffix override, so the
            // localized suffix gets no extra argument.
            return "(Sparks causes you to instantly use a Potion Ability with two Random Ingredients)";
        }
    }

    /// <summary>
    /// Builds a new list holding one LootGameplayElement on every call.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddSparkToLocation( position );
    }
}
