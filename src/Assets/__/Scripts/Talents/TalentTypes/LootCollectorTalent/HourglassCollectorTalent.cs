/*
 * Rare loot collector that drops an Hourglass through LootManager at the position
 * LootCollectorTalent supplies. The base chance is 0.03 before character sheet modifiers.
 */
using System.Collections.Generic;
using UnityEngine;

public class HourglassCollectorTalent : LootCollectorTalent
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
            return "Hourglass Collector";
        }
    }

    public override string LootName
    {
        get
        {
            return "Hourglass";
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
            // This 2 and the 2f in GetSuffix are separate literals, so keep them equal when
            // tuning.
            return "(Hourglasses grant " + 2f.ToString() + "% Cooldown Reduction until the end of the Night)";
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add( new LootGameplayElement() );

        return elements;
    }

    /// <summary>
    /// Passes 2 as argument 0 to the base suffix template for the localized description.
    /// </summary>
    protected override string GetSuffix()
    {
        return string.Format( base.GetSuffix(), 2f );
    }

    protected override void DropLoot( Vector3 position )
    {
        Manager.Get<LootManager>().AddHourglassToLocation( position );
    }
}
