/// <summary>
/// Legendary bonus that sets levelManager.HasFortified, which also rules it out of later random
/// draws. The description shows ENEMY_DAMAGE_LIMIT (350), and Remove keeps the flag.
/// </summary>
public class FortifiedEnemyBonus : EnemyDifficultyBonus
{
    #region Variables

    public const int ENEMY_DAMAGE_LIMIT = 350;
    #endregion


    #region Virtual Info Properties

    public override bool CanUseAsRandomDifficultyBonus => !levelManager.HasFortified;
    public override string Description => string.Format (base.Description, ENEMY_DAMAGE_LIMIT);
    public override TalentRarity EnemyBonusRarity => TalentRarity.Legendary;
    public override string IconReference => "Mountain";
    #endregion

    #region Overrides

    public override void Add ()
    {
        levelManager.HasFortified = true;
    }

    public override void Remove ()
    {
        return;
    }
    #endregion
}
