/*
 * Rare bonus that adds 0.15 to MetallicEliteDamageReduction, shown as 15.
 */
using UnityEngine;

public class StainlessEnemyBonus : EnemyDifficultyBonus
{
    private const float MAXIMUM_DAMAGE_REDUCTION_RATIO = 0.4f;
    private const float DAMAGE_REDUCTION_RATIO = 0.15f;

    /// <summary>
    /// The check runs before adding, so the cap can be passed: 0, 0.15 and 0.3 all qualify, and the
    /// third pick lands on 0.45.
    /// </summary>
    public override bool CanUseAsRandomDifficultyBonus => levelManager.MetallicEliteDamageReduction < MAXIMUM_DAMAGE_REDUCTION_RATIO;

    public override string Description => string.Format(base.Description, DAMAGE_REDUCTION_RATIO * 100);

    public override string IconReference => "SturdySteel";

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public override void Add()
    {
        levelManager.MetallicEliteDamageReduction += DAMAGE_REDUCTION_RATIO;
    }

    public override void Remove()
    {
    }
}
