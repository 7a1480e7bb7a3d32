/*
 * Difficulty bonus that raises the character sheet's DamageTakenEachDayRatio by 0.25 on Add and
 * subtracts the same amount on Remove. Description fills the base text with 25.
 */
using UnityEngine;

public class LoseHealthDifficultyBonus : EnemyDifficultyBonus
{
    public const float PLAYER_HEALTH_REDUCTION = 0.25f;

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override string Description => string.Format(base.Description, PLAYER_HEALTH_REDUCTION * 100);

    public override void Add()
    {
        runManager.CharacterSheet.DamageTakenEachDayRatio += PLAYER_HEALTH_REDUCTION;
    }

    public override void Remove()
    {
        runManager.CharacterSheet.DamageTakenEachDayRatio -= PLAYER_HEALTH_REDUCTION;
    }
}
