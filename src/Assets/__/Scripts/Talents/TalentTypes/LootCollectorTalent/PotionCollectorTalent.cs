using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rare loot collector that drops a Healing Potion through LootManager at the position
/// LootCollectorTalent passes in. The base chance is 0.03 before character sheet modifiers.
/// </summary>
public class PotionCollectorTalent : LootCollectorTalent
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
            return "Potion Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Healing Potion";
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
            // The 5 HP is written only in this text and is not passed to GetSuffix, which is not
            // overridden here.
            return "(Healing Potions restore 5 HP)";
        }
    }

    /// <summary>
    /// Returns a new single-entry list on each call.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddHealingPotionToLocation( position );
    }
}
