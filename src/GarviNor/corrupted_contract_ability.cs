/*
 * Contract buff that shortens the time between resource ticks in proportion to the Helpers killed.
 * The amount taken off is recorded so that RemoveBuff can add it back when the timed event from
 * ContractAbility ends.
 */
using UnityEngine;

public class CorruptedContractAbility : ContractAbility
{
	public float MP_REGEN_RATE = 0.03f;
	private const float ABSOLUTE_MAXIMUM_MP_REGEN_INCREASE = 0.3f;

	public override string ReferenceName { get { return "Corrupted Contract"; } }

	public override string Description { get { return "Instantly kill all active Helpers and gain " + MP_REGEN_RATE * 100 + "% MP Regeneration Rate per kill (Up to a maximum of " + ABSOLUTE_MAXIMUM_MP_REGEN_INCREASE * 100 + "%). Lasts " + BuffDuration.ToString () + " seconds"; } }

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), MP_REGEN_RATE * 100, ABSOLUTE_MAXIMUM_MP_REGEN_INCREASE * 100, BuffDuration.ToString ());
	}

	public override int BaseCost { get { return 20; } }
	
	public override float BaseCooldown { get { return 60; } }

	private float totalTimeBetwenResourceTicksRemoved = 0;

	protected override void AddBuff (int helper_count)
    {
    	base.AddBuff (helper_count);

    	// The reduction is 3% per kill, capped at 30%. For example, 4 kills give 0.12, so a tick
    	// time of 2.0 loses 0.24 and becomes 1.76. With 12 kills the value would be 0.36, so it is
    	// capped at 0.3. With zero kills nothing changes.
    	float regenIncrease = Mathf.Min (MP_REGEN_RATE * helper_count, ABSOLUTE_MAXIMUM_MP_REGEN_INCREASE);
    	float addAmount = runManager.CharacterSheet.rawTimeBetweenResourceTicks * regenIncrease;

    	runManager.CharacterSheet.rawTimeBetweenResourceTicks -= addAmount;
    	// This is a running total, so RemoveBuff restores every reduction made since the last
    	// reset, not only the most recent one.
    	totalTimeBetwenResourceTicksRemoved += addAmount;
    }

    protected override void RemoveBuff()
    {
    	base.RemoveBuff ();

        runManager.CharacterSheet.rawTimeBetweenResourceTicks += totalTimeBetwenResourceTicksRemoved;
        totalTimeBetwenResourceTicksRemoved = 0;
    }
}
