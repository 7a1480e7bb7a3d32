/// <summary>
/// Legendary bonus that sets levelManager.HasUnwavering, one of the five flags that unlock
/// TrueFortitudeEnemyBonus, and is then excluded from random draws. The description gets 50 and
/// "4.5", and Remove keeps the flag.
/// </summary>
public class UnwaveringEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const float RANGE_LIMIT = 4.5f;
    public const float DAMAGE_REDUCTION_RATIO = 0.5f;
    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasUnwavering;
    public override string Description => string.Format (base.Description, (DAMAGE_REDUCTION_RATIO * 100f), RANGE_LIMIT.ToString (".0#"));
    public override TalentRarity EnemyBonusRarity => TalentRarity.Legendary;
    public override string IconReference => "Vibranium";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasUnwavering = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
