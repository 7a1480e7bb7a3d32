/// <summary>
/// Epic bonus that sets levelManager.HasAlphagoo and is no longer drawn at random once that flag is
/// true. Remove leaves the flag set, and MEGA_BLOBS_TO_SUMMON (4) fills the first placeholder of
/// the description.
/// </summary>
public class AlphagooEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const int MEGA_BLOBS_TO_SUMMON = 4;

    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasAlphagoo;
    public override string Description => string.Format (base.Description, MEGA_BLOBS_TO_SUMMON);
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    public override string IconReference => "SummonOmegoo";

    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasAlphagoo = true;
    }

    public override void Remove ()
    {
        return;
    }

    #endregion
}
