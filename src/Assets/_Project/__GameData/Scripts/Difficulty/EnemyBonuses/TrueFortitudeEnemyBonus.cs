/// <summary>
/// Legendary bonus that can be drawn at random only once Divinity, Fortified, Iniquity, Unwavering
/// and Ravenous are all set. Each Add doubles CurrentEnemyBonusHealthRatio, so 1.5 becomes 3.0.
/// </summary>
public class TrueFortitudeEnemyBonus : EnemyDifficultyBonus
{
    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => levelManager.HasDivinity && levelManager.HasFortified && levelManager.HasIniquity && levelManager.HasUnwavering && levelManager.HasRavenous;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Legendary;
    public override string IconReference => "HealthUp";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.CurrentEnemyBonusHealthRatio *= 2f;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
