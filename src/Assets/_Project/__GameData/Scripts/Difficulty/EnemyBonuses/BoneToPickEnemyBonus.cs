/// <summary>
/// Epic bonus that sets levelManager.HasBoneToPick and is left out of random draws once that flag
/// is set. Remove keeps the flag, and BONE_PILES_TO_SUMMON (2) fills the first placeholder of the
/// description.
/// </summary>
public class BoneToPickEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const int BONE_PILES_TO_SUMMON = 2;

    #endregion

    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasBoneToPick;
    public override string Description => string.Format (base.Description, BONE_PILES_TO_SUMMON);
    public override TalentRarity EnemyBonusRarity => TalentRarity.Epic;
    public override string IconReference => "SummonSkelebob";

    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasBoneToPick = true;
    }

    public override void Remove ()
    {
        return;
    }

    #endregion
}
