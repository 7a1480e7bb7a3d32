using UnityEngine;

public class GluttonyHex : Hex
{
    /// <summary>
    /// The amount of health points (as a ratio) to increase elite enemies by.
    /// </summary>
    private const float ELITE_HEALTH_POINTS_RATIO = 0.25f;
    
    /// <summary>
    /// The description placeholder receives a percentage, so 0.25 shows as 25.
    /// </summary>
    public override string Description => string.Format(base.Description, ELITE_HEALTH_POINTS_RATIO * 100f);
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "EpicCollector";

    public override void Activate()
    {
        base.Activate();
        // Boss and elite health ratios both rise by the same additive amount.
        tg.CurrentBossEnemyBonusHealthRatio += ELITE_HEALTH_POINTS_RATIO;
        tg.CurrentEliteEnemyBonusHealthRatio += ELITE_HEALTH_POINTS_RATIO;
    }
}
