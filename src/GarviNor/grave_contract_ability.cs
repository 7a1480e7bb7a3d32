/*
 * Contract buff that shortens TimeBetweenAttacks in proportion to the Helpers killed. It keeps a
 * running total of the time removed, and RemoveBuff adds that total back and clears it when
 * ContractAbility's timer ends.
 */
using UnityEngine;

public class GraveContractAbility : ContractAbility
{
	public float ATTACK_SPEED = 0.05f;
	private const float ABSOLUTE_MAXIMUM_ATTACK_SPEED_INCREASE = 0.5f;

	public override string ReferenceName { get { return "Twisted Contract"; } }

	public override string Description { get { return "Instantly kill all active Helpers and gain " + ATTACK_SPEED * 100 + "% Summon Speed per kill (Up to a maximum of " + ABSOLUTE_MAXIMUM_ATTACK_SPEED_INCREASE * 100 + "%). Lasts " + BuffDuration.ToString () + " seconds"; } }

	protected override string GetLocalizedDescription()
	{
		return string.Format (base.GetLocalizedDescription (), ATTACK_SPEED * 100, ABSOLUTE_MAXIMUM_ATTACK_SPEED_INCREASE * 100, BuffDuration.ToString ());
	}

	public override int BaseCost { get { return 20; } }
	
	public override float BaseCooldown { get { return 60; } }

	private float totalTimeBetweenAttacksRemoved = 0;

	protected override void AddBuff (int helper_count)
    {
    	base.AddBuff (helper_count);

    	// The reduction is 5% per kill, capped at 50%. For example, 4 kills give 0.2, so 1.0
    	// seconds between attacks loses 0.2 and becomes 0.8. With 10 or more kills the cap applies
    	// and halves the interval.
    	float speedIncrease = Mathf.Min (ATTACK_SPEED * helper_count, ABSOLUTE_MAXIMUM_ATTACK_SPEED_INCREASE);
    	float addAmount = runManager.CharacterSheet.TimeBetweenAttacks * speedIncrease;

    	runManager.CharacterSheet.TimeBetweenAttacks -= addAmount;
    	totalTimeBetweenAttacksRemoved += addAmount;
    }

    protected override void RemoveBuff()
    {
    	base.RemoveBuff ();

        runManager.CharacterSheet.TimeBetweenAttacks += totalTimeBetweenAttacksRemoved;
        totalTimeBetweenAttacksRemoved = 0;
    }
}
