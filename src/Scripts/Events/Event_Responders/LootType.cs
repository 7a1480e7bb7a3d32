/// <summary>
/// Kinds of loot that can drop; GoldCoin is the only one.
/// </summary>
public enum LootType
{
    GoldCoin
}
