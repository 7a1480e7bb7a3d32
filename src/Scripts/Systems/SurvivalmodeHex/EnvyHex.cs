using UnityEngine;

public class EnvyHex : Hex
{
    /// <summary>
    /// The amount of movement speed (as a ratio) to increase elite enemies by.
    /// </summary>
    private const float ELITE_MOVEMENT_SPEED_RATIO = 0.15f;
    
    /// <summary>
    /// The description placeholder receives a percentage, so 0.15 shows as 15.
    /// </summary>
    public override string Description => string.Format(base.Description, ELITE_MOVEMENT_SPEED_RATIO * 100f);
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "Binoculars";

    public override void Activate()
    {
        base.Activate();
        // Elites and bosses both get the same additive ratio, stacking with existing bonuses.
        tg.CurrentEliteEnemyBonusSpeedRatio += ELITE_MOVEMENT_SPEED_RATIO;
        tg.CurrentBossEnemyBonusSpeedRatio += ELITE_MOVEMENT_SPEED_RATIO;
    }
}
