/*
 * Tunes the inherited friend pack to spawn three friends drawn from Queen and Gulf, and puts that
 * count into its description.
 */
using System.Collections.Generic;

public class Friend3Pack : FriendPack {
	public override string Description { get { return string.Format(base.Description, FriendsToSpawn); } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override int FriendsToSpawn { get { return 3; } }
	protected override List<string> validEnemyReferences { get { var list = new List<string>(); list.Add("Queen"); list.Add("Gulf"); return list; } }
}
