/*
 * Rare bonus that adds one to InfestedEliteFliesToSpawn on each Add. Random offers stop once the
 * count reaches 2, so starting from 0, at most two random picks apply.
 */
using UnityEngine;

public class DepravityEnemyBonus : EnemyDifficultyBonus
{
    private const int MAXIMUM_FLIES_PER_INFESTED_ELITE = 2;
    public override bool CanUseAsRandomDifficultyBonus => levelManager.InfestedEliteFliesToSpawn < MAXIMUM_FLIES_PER_INFESTED_ELITE;

    public override string IconReference => "Infestation";

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public override void Add()
    {
        levelManager.InfestedEliteFliesToSpawn++;
    }

    public override void Remove()
    {
    }
}
