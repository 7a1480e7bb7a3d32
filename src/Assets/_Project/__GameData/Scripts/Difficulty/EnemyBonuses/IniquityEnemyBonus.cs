/// <summary>
/// Legendary bonus whose Add sets levelManager.HasIniquity, and that flag also prevents it from
/// being drawn at random again. Remove changes nothing.
/// </summary>
public class IniquityEnemyBonus : EnemyDifficultyBonus
{
    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasIniquity;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Legendary;
    public override string IconReference => "Pestilence";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasIniquity = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
