/*
 * Rare bonus that adds 0.25 to ChromaticEliteAbilityDamageReduction on each Add, shown as 25, with
 * the SpiritFlame icon.
 */
using UnityEngine;

public class ExuberanceEnemyBonus : EnemyDifficultyBonus
{
    private const float MAXIMUM_DAMAGE_REDUCTION_RATIO = 0.75f;
    private const float ABILITY_DAMAGE_REDUCTION_RATIO = 0.25f;

    /// <summary>
    /// Offered while the value is under 0.75. From 0 it goes to 0.25, 0.5 and 0.75, so three random
    /// picks fill the cap exactly.
    /// </summary>
    public override bool CanUseAsRandomDifficultyBonus => levelManager.ChromaticEliteAbilityDamageReduction < MAXIMUM_DAMAGE_REDUCTION_RATIO;

    public override string Description => string.Format(base.Description, ABILITY_DAMAGE_REDUCTION_RATIO * 100);

    public override string IconReference => "SpiritFlame";

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public override void Add()
    {
        levelManager.ChromaticEliteAbilityDamageReduction += ABILITY_DAMAGE_REDUCTION_RATIO;
    }

    public override void Remove()
    {
    }
}
