/// <summary>
/// Each time the inherited regeneration proc fires, shortens the raw time between resource ticks by
/// 3% of its current value and records the amount. When the Night completes, the recorded total is
/// added back.
/// </summary>
public class OverflowTalent : OnMPRegenTalent
{
    private const float MP_REGEN_RATE_INCREASE = 0.03f;
    private float amountRemoved;

    public override string ReferenceName { get { return "Overflow"; } }

    public override string Description
    {
        get
        {
            return "Whenever you regenerate Magic Points you have a " + (ProcChance * 100f).ToString() + "% chance to increase your MP Regeneration Rate by " + (MP_REGEN_RATE_INCREASE * 100f) + "% until the end of the Night";
        }
    }
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f, (MP_REGEN_RATE_INCREASE * 100f));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The step is proportional, so a tick time of 4.0 loses 0.12, and the next proc loses 3.88
        // × 0.03 = 0.1164.
        float amountToRemove = runManager.CharacterSheet.rawTimeBetweenResourceTicks * MP_REGEN_RATE_INCREASE;
        amountRemoved += amountToRemove;

        runManager.CharacterSheet.rawTimeBetweenResourceTicks -= amountToRemove;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Restoring the recorded sum returns the tick time to its value before the Night's procs,
        // provided nothing else changed it.
        runManager.CharacterSheet.rawTimeBetweenResourceTicks += amountRemoved;
        amountRemoved = 0f;
    }
}
