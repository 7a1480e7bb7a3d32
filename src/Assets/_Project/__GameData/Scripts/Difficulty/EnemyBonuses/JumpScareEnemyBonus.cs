/// <summary>
/// Epic bonus whose Add sets levelManager.HasJumpScare, and that flag also ends its random
/// eligibility. Remove leaves the flag set.
/// </summary>
public class JumpScareEnemyBonus : EnemyDifficultyBonus
{
    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasJumpScare;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    public override string IconReference => "PrematureBurial";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasJumpScare = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
