/// <summary>
/// Five ordered levels, None = 0 through Hard = 4.
/// </summary>
public enum EnemyChallengeLevel
{
    None, Starter, Easy, Medium, Hard
}
