/*
 * Each completed night shortens TimeBetweenAttacks by 1% of its current value, so the reductions
 * compound.
 */
using UnityEngine;

public class EpicArcherRelic : EpicRelic
{
    private const float ATTACK_SPEED_INCREASE = 0.01f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, ATTACK_SPEED_INCREASE * 100f);

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        // For example, a value of 1.0 becomes 0.99 and then 0.9801.
        float time_between_attacks_to_subtract = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE;

        runManager.CharacterSheet.TimeBetweenAttacks -= time_between_attacks_to_subtract;
    }
}
