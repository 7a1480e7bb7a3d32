/*
 * On each lifesteal the base class calls ProcTalent with chance 1. This override enforces a
 * five-second cooldown using Time.time, and when the cooldown allows it, grants the player 10
 * resource points.
 */
using UnityEngine;

public class EssenceThiefTalent : OnLifestealTalent
{
    public const float PROC_CHANCE = 1f;
    public const int MAGIC_POINTS_TO_GRANT = 10;
    private const float INTERNAL_COOLDOWN = 5f;
    /// <summary>
    /// Starts at 0, so lifesteals in the first five seconds of game time are ignored as well.
    /// </summary>
    private float previousProcTime;

    public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
    public override string ReferenceName { get { return "Essence Thief"; } }
    public override string Description
    {
        get
        {
            return "Once every " + INTERNAL_COOLDOWN.ToString() + " seconds, Lifestealing grants " + MAGIC_POINTS_TO_GRANT.ToString() + " Magic Points";
        }
    }

    public override float ProcChance { get { return PROC_CHANCE; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), INTERNAL_COOLDOWN, MAGIC_POINTS_TO_GRANT);
    }

    public override void ProcTalent()
    {
        // Because of the early return, neither base ProcTalent nor its counter reset runs during
        // the cooldown. A proc at 12.0s blocks until 17.0s.
        if (Time.time - previousProcTime < INTERNAL_COOLDOWN) { return; }

        base.ProcTalent();

        runManager.PlayerInstance.GainResource(MAGIC_POINTS_TO_GRANT);

        previousProcTime = Time.time;
    }
}
