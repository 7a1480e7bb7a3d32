/// <summary>
/// Each Add raises MaxEnemiesToSpawn until it reaches MaximumEnemySpawnCap, then raises
/// MinEnemiesToSpawn. The bonus stays eligible while either value can rise: a Max of 5 at a cap of
/// 5 with a Min of 4 allows exactly one more draw.
/// </summary>
public class EnemySpawnIncrease : EnemyDifficultyBonus
{
    public override bool CanUseAsRandomDifficultyBonus
    {
        get
        {
            return levelManager.MaxEnemiesToSpawn < levelManager.MaximumEnemySpawnCap || levelManager.MinEnemiesToSpawn < levelManager.MaxEnemiesToSpawn;
        }
    }

    public override string IconReference => "DefiantStance";

    public override void Add ()
    {
        if (levelManager.MaxEnemiesToSpawn < levelManager.MaximumEnemySpawnCap)
            levelManager.MaxEnemiesToSpawn++;
        else
            levelManager.MinEnemiesToSpawn++;
    }

    public override void Remove ()
    {
        return;
    }
}
