/// <summary>
/// Epic bonus that sets levelManager.HasHerHighness and stops being a random choice once that flag
/// is true. FLIES_TO_SUMMON (3) fills the description, and Remove keeps the flag.
/// </summary>
public class HerHighnessEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const int FLIES_TO_SUMMON = 3;
    #endregion


    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasHerHighness;
    public override string Description => string.Format (base.Description, FLIES_TO_SUMMON);
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    public override string IconReference => "SummonQueen";
    #endregion


    #region Overrides

    public override void Add ()
    {
        levelManager.HasHerHighness = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
