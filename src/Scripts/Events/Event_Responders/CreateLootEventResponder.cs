/*
 * Drops gold coins at this object's position when its attack event fires. Start caches the loot
 * and run managers after the base setup. Respond gets a count from the static GetLootToDrop and
 * places one coin per count. Any LootType other than GoldCoin drops nothing.
 */
using UnityEngine;

public class CreateLootEventResponder : AttackEventResponder
{
    public bool HasLuckScaling;
    public int BaseCount;
    public LootType LootType;
    public float LuckMultiplier = 1;
    private LootManager lootManager;
    private RunManager runManager;

    protected override void Start()
    {
        base.Start();

        lootManager = Manager.Get<LootManager>();
        runManager = Manager.Get<RunManager>();
    }
    public static int GetLootToDrop(int base_count, bool luck_scaling, float luck_multiplier)
    {
        int loot_to_drop = base_count;
        if (luck_scaling)
        {
            // The static method reads luck from the run manager itself, and CeilToInt rounds up.
            // For example, luck 3 with multiplier 0.5 gives 1.5, so 2 coins are added to the base.
            loot_to_drop += Mathf.CeilToInt(Manager.Get<RunManager>().CharacterSheet.Luck * luck_multiplier);
        }
        return loot_to_drop;
    }
    protected override void Respond()
    {
        int count_to_drop = GetLootToDrop(BaseCount, HasLuckScaling, LuckMultiplier);
        for(int i = 0; i < count_to_drop; i++)
        {
            if(LootType == LootType.GoldCoin)
            {
                lootManager.AddGoldCoinToLocation(transform.position);
            }
        }
    }
}
