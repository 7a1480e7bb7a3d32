/*
 * Rare bonus that raises BlessedEliteAttacksToResist by one on each Add. It is a random candidate
 * only below 2, so random picks take it from 0 to at most 2.
 */
using UnityEngine;

public class SanctityEnemyBonus : EnemyDifficultyBonus
{
    private const int MAXIMUM_HITS_PER_BLESSED_ELITE = 2;
    public override bool CanUseAsRandomDifficultyBonus => levelManager.BlessedEliteAttacksToResist < MAXIMUM_HITS_PER_BLESSED_ELITE;

    public override string IconReference => "ArcaneOrb";

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public override void Add()
    {
        levelManager.BlessedEliteAttacksToResist++;
    }

    public override void Remove()
    {
    }
}
