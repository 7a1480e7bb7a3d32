/// <summary>
/// Epic bonus whose Add sets levelManager.HasTrickOrTreet, and that flag also blocks later random
/// draws. The description takes no arguments, and Remove leaves the flag.
/// </summary>
public class TrickOrTreetEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const float TRONK_MAXIMUM_SPEED_MULTIPLIER = 2f;
    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasTrickOrTreet;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    public override string IconReference => "TrickOrTreet";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasTrickOrTreet = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
