/*
 * A larger variant of FriendPack: two friends chosen from Buster and Smushroom, with the count
 * filled into the base description.
 */
using System.Collections.Generic;

public class Friend2Pack : FriendPack
{
    public override string Description => string.Format(base.Description, FriendsToSpawn);
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override int FriendsToSpawn => 2;
    protected override List<string> validEnemyReferences => new List<string>()
    {
        "Buster",
        "Smushroom"
    };
}
