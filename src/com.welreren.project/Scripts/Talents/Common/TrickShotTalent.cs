/*
 * Adds 2% critical strike chance when a single attack reaches KILL_REQUIREMENT kills. The added
 * amount is tallied, and the whole tally is removed when the night completes.
 */
using UnityEngine;
using UnityEngine.Events;

public class TrickShotTalent : Talent
{
	private const int KILL_REQUIREMENT = 3;
	private const float CRIT_CHANCE_TO_GAIN = 0.02f;
    private float critAdded;
	public override string ReferenceName => "Trick Shot";
	public override string Description => $"If you kill {KILL_REQUIREMENT} or more enemies with a single Basic Attack you gain {CRIT_CHANCE_TO_GAIN * 100f}% Critical Strike Chance until the end of the Night";
	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), KILL_REQUIREMENT, CRIT_CHANCE_TO_GAIN * 100f);
	}

	public override void Equip()
	{
		combatManager.OnAttackKilled.AddListener(OnAttackKilled);
		levelManager.OnNightComplete.AddListener(OnNightComplete);
	}

	private void OnAttackKilled(Attack attack, Unit unit)
	{
		// The test is for equality, so an attack whose KillCount is 4 or more at this event does
		// not proc.
		if (attack.KillCount != KILL_REQUIREMENT)
			return;
		ProcTalent();
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		runManager.CharacterSheet.CriticalStrikeChance += CRIT_CHANCE_TO_GAIN;
		critAdded += CRIT_CHANCE_TO_GAIN;
	}

	private void OnNightComplete()
	{
		// Two procs in a night add 0.04, and exactly 0.04 is taken back here.
		runManager.CharacterSheet.CriticalStrikeChance -= critAdded;
		critAdded = 0f;
	}
}
