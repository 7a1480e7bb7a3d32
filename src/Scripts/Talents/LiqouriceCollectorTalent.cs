/*
 * Configures a LootCollectorTalent that drops Liqourice Candy. It sets a 5% base drop chance, one
 * loot element for display and text that names a bonus of 1. DropLoot places one candy at the
 * given position through the LootManager.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LiqouriceCollectorTalent : LootCollectorTalent
{
    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override string ReferenceName
    {
        get { return "Liqourice Collector"; }
    }

    public override string LootName => "Liqourice Candy";
    public override float BaseDropChance => 0.05f;
    protected override string AdditionalInfo =>
                        "(Liqourice Candies increase Attack Damage by " + 1.ToString() + " until the end of the Night)";

    public override string Description
    {
        // A flavour line in reference style is appended after the base description.
        get { return base.Description + StringUtility.FormatTextToReferenceStyle("Spogs are the best, fight me"); }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new LootGameplayElement());
        return gameplay_elements;
    }

    protected override string GetSuffix()
    {
        // Fills the base suffix's placeholder with the same bonus of 1 named in AdditionalInfo.
        return string.Format(base.GetSuffix(), 1);
    }

    protected override void DropLoot(Vector3 position)
    {
        LootManager loot_manager = Manager.Get<LootManager>();
        loot_manager.AddLiqouriceCandyToLocation(position);
    }
}
