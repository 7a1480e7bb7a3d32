/// <summary>
/// Marks kill-count talents as bounties, so their kill requirement uses the character's bounty
/// reduction and minimum, and tags them Bounty.
/// </summary>
public abstract class BountyTalent : OnEnemyKilledTalent
{
    public const string BOUNTY_TAG = "Bounty";
    protected override bool IsBountyTalent
    {
        get
        {
            return true;
        }
    }

    public override System.Collections.Generic.List<string> BaseTags
    {
        get
        {
            return new System.Collections.Generic.List<string>() { BOUNTY_TAG };
        }
    }
}
