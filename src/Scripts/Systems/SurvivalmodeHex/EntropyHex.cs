/*
 * Epic hex that adds 0.15 to the waves manager's per-second speed increase for non-boss enemies,
 * additively with anything already there.
 */
using UnityEngine;
using UnityEngine.Events;

public class EntropyHex : Hex
{
    /// <summary>
    /// The amount of movement speed to increase per second.
    /// </summary>
    private const float MOVEMENT_SPEED_PER_SECOND = 0.15f;
    
    /// <summary>
    /// Fills the localized description's placeholder with 15, that is 0.15 × 100.
    /// </summary>
    public override string Description => string.Format(base.Description, MOVEMENT_SPEED_PER_SECOND * 100f);
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string RepresentativeTalentIcon => "AttackSpeedUp";

    public override void Activate()
    {
        base.Activate();
        waveModeManager.NonBossEnemySpeedIncreasePerSecond += MOVEMENT_SPEED_PER_SECOND;
    }
}
