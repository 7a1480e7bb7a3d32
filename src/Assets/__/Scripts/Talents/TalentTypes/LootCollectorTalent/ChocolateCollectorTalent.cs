/*
 * Epic loot collector that drops Chocolate through LootManager at the position LootCollectorTalent
 * passes in. It uses a 0.03 base drop chance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChocolateCollectorTalent : LootCollectorTalent
{
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Chocolate Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Chocolate";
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
            // There is no GetSuffix override here, so the localized description uses the base
            // suffix with no extra formatting argument.
            return "(Chocolate grants a Charge of a random Potion Ability)";
        }
    }

    /// <summary>
    /// Returns a new list holding one LootGameplayElement on every call.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddChocolateToLocation( position );
    }
}
