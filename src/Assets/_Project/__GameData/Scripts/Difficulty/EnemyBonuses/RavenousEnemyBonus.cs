/// <summary>
/// Legendary bonus that sets levelManager.HasRavenous and is afterwards left out of random draws.
/// The description receives 35 from DAMAGE_REDUCTION_RATIO and "4.5" from RANGE_LIMIT formatted
/// with ".0#", and Remove keeps the flag.
/// </summary>
public class RavenousEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const float RANGE_LIMIT = 4.5f;
    public const float DAMAGE_REDUCTION_RATIO = 0.35f;
    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasRavenous;
    public override string Description => string.Format (base.Description, (DAMAGE_REDUCTION_RATIO * 100f), RANGE_LIMIT.ToString (".0#"));
    public override TalentRarity EnemyBonusRarity => TalentRarity.Legendary;
    public override string IconReference => "Bloodlust";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasRavenous = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
