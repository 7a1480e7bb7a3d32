/// <summary>
/// A challenge for testing loadouts: kept out of the challenge list
/// </summary>
public abstract class TestChallenge : ChallengeData
{
    public override bool IsHidden => true;
}
