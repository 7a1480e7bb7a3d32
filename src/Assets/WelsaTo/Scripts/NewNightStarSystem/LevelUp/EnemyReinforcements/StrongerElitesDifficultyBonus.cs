/*
 * Raises the elite enemy bonus health ratio by 0.25 and the bonus speed ratio by 0.1 on each Add.
 * The description gets 25 and 10 as its two format arguments, and Remove reverts neither.
 */
using UnityEngine;

public class StrongerElitesDifficultyBonus : EnemyDifficultyBonus
{
    private const float ELITE_HEALTH_INCREASE_RATIO = 0.25f;
    private const float ELITE_SPEED_INCREASE_RATIO = 0.1f;

    public override string Description => string.Format(base.Description, ELITE_HEALTH_INCREASE_RATIO * 100,
        ELITE_SPEED_INCREASE_RATIO * 100);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add()
    {
        levelManager.CurrentEliteEnemyBonusHealthRatio += ELITE_HEALTH_INCREASE_RATIO;
        levelManager.CurrentEliteEnemyBonusSpeedRatio += ELITE_SPEED_INCREASE_RATIO;
    }

    public override void Remove()
    {
    }
}
