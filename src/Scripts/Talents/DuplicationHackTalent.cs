/*
 * Gives each loot drop a 50% chance of spawning an identical copy at the same position. Equip
 * fetches the LootManager and subscribes to OnLootCreated. The processingLootStack flag guards the
 * handler while it adds the copy.
 */
using UnityEngine;
    using System.Collections.Generic;

public class DuplicationHackTalent : Talent
{
    private const float PROC_CHANCE = 0.50f;

    /// <summary>
    /// Cached in Equip so that Unequip removes the listener from the same manager.
    /// </summary>
    private LootManager lootManager;
    private bool processingLootStack;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Duplication Hack";
    public override string Description => $"Whenever any Loot drops there's a {PROC_CHANCE * 100f}% chance a second identical copy is created";
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> toReturn = new List<GameplayElement>();

        toReturn.Add(new LootGameplayElement());

        return toReturn;
    }

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    public override void Equip()
	{
        lootManager = Manager.Get<LootManager>();

        lootManager.OnLootCreated.AddListener(OnLootCreated);
    }

    private void OnLootCreated(LootObject loot_prefab, LootObject loot_instance)
	{
        // Random.value lies in [0, 1], and draws above 0.5 skip, so roughly half of all drops go
        // on.
        if (Random.value > PROC_CHANCE) {
            return;
        }

        // The flag is true while the copy below is being added, so any OnLootCreated raised during
        // that call returns here instead of making further copies.
        if (processingLootStack)		{
            return;
        }

        processingLootStack = true;

        ProcTalent();
        lootManager.AddLootToLocation(loot_prefab, loot_instance.transform.position);
        processingLootStack = false;
    }

    public override void Unequip()
	{
        lootManager.OnLootCreated.RemoveListener(OnLootCreated);
    }
}
