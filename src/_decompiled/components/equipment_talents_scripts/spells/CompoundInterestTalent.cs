/*
 * When a night starts with at least 2 unspent talent points, grants after a delay exactly the
 * experience needed for the next level, then procs. The OnLevelPhaseEntered listener is added on
 * Equip and removed on Unequip.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class CompoundInterestTalent : Talent
{
	private const int UNSPENT_TALENT_POINTS_FOR_BONUS = 2;

	private float SYNERGY_DELAY = 1.5f;

	public override string ReferenceName => "Simple Interest";

	public override string Description => "At the start of each night if you have at least " + 2 + " Unspent Talent Points you Level Up";

	public override TalentRarity Rarity => TalentRarity.Rare;

	/// <summary>
	/// The enhancement text is a format string filled with the same point threshold of 2.
	/// </summary>
	public override string Enhancement => string.Format(base.Enhancement, 2);

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 2);
	}

	public override void Equip()
	{
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	public override void Unequip()
	{
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		// The point count is checked only when the phase is entered. The reward runs from the end
		// listener of a timed event created with SYNERGY_DELAY (1.5) and does not recheck it.
		if (level_phase == LevelPhase.NightInProgress && runManager.TalentPointsRemaining >= 2)
		{
			qn.AddTimedEvent(SYNERGY_DELAY).OnTimedEventEnded.AddListener(delegate
			{
				runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
				ProcTalent();
			});
		}
	}
}
