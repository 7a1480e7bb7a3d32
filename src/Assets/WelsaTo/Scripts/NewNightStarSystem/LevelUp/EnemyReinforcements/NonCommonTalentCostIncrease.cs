/*
 * Increments the character sheet's NonCommonTalentCostIncrease on each Add. The description shows
 * COST_INCREASE, while Add always increments by exactly one.
 */
using UnityEngine;

public class NonCommonTalentCostIncrease : EnemyDifficultyBonus
{
    private const int COST_INCREASE = 1;

    public override string Description => string.Format(base.Description, COST_INCREASE);

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override void Add()
    {
        runManager.CharacterSheet.NonCommonTalentCostIncrease++;
    }

    public override void Remove()
    {
    }
}
