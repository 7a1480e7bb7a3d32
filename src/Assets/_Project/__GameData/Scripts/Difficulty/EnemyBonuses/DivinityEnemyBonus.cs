/// <summary>
/// Legendary bonus whose Add only sets levelManager.HasDivinity, and that flag also stops later
/// random draws. Remove leaves the flag, and its text keys use the full type name.
/// </summary>
public class DivinityEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const int HITS_TO_SHIELD = 1;
    #endregion


    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasDivinity;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Legendary;
    public override string IconReference => "Omnicience";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasDivinity = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
