/*
 * Legendary loot-collector talent whose loot is Trophies, with a 1% base drop chance. DropLoot
 * passes the drop position to the LootManager, which places a trophy there. The tooltip shows one
 * loot gameplay element.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtueCollectorTalent : LootCollectorTalent
{
    public override string LootName => "Trophy";
    public override float BaseDropChance => 0.01f;
    public override string ReferenceName => "Virtue Collector";
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(TheArchivistChallenge);






    // Methods: Protected
    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new LootGameplayElement());
        return gameplayElements;
    }

    protected override string GetSuffix()
    {
        return "";
    }

    protected override void DropLoot(Vector3 position)
    {
        Manager.Get<LootManager>().AddTrophyToLocation(position);
    }
}
