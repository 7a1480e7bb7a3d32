/// <summary>
/// Epic bonus whose Add sets levelManager.HasLongLost, after which it can no longer be drawn at
/// random. Its description takes no arguments, and Remove keeps the flag.
/// </summary>
public class LongLostEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const int TREEDLE_TWINS_TO_SPAWN = 2;

    #endregion


    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasLongLost;
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    public override string IconReference => "SurpriseFactor";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasLongLost = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
