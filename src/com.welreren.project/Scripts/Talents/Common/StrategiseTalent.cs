/*
 * Once per night, grants flat attack damage after REQUIRED_WAIT_TIME seconds pass without a basic
 * attack. Entering the NightInProgress phase starts a fresh timer, each basic attack restarts it,
 * and its expiry procs the bonus only while combat is in progress. A proc clears timedEvent, which
 * stops further resets and lets the night-end handler take the bonus back.
 */
using UnityEngine;
using UnityEngine.Events;

public class StrategiseTalent : Talent
{
    private const int ATTACK_DAMAGE_INCREASE = 3;
	private const float REQUIRED_WAIT_TIME = 8f;
    /// <summary>
    /// This is null when no countdown is live. Basic attacks reset the timer only while it is set.
    /// </summary>
    private TimedEvent timedEvent;

	public override string ReferenceName => "Strategise";
	public override string Description => $"Once per Night, if you do not fire a Basic Attack for {REQUIRED_WAIT_TIME} seconds you gain {ATTACK_DAMAGE_INCREASE} Attack Damage until the end of the Night";
	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), REQUIRED_WAIT_TIME, ATTACK_DAMAGE_INCREASE);
	}

	public override void Equip()
	{
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        runManager.PlayerInstance.OnBasicAttack.AddListener(OnBasicAttack);
    }

    private void OnBasicAttack(Attack basic_attack)
    {
        if (timedEvent == null)
            return;
        timedEvent.ResetDuration(REQUIRED_WAIT_TIME);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if (level_phase != LevelPhase.NightInProgress)
            return;

        timedEvent = qn.AddTimedEvent(REQUIRED_WAIT_TIME);
        timedEvent.OnTimedEventEnded.AddListener(OnTimeWaited);
    }

    private void OnTimeWaited(TimedEvent timed_event)
    {
        if (!levelManager.CombatInProgress)
            return;
        ProcTalent();
    }

	public override void ProcTalent()
	{
        base.ProcTalent();
        timedEvent = null;
		runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_INCREASE;
		levelManager.OnNightComplete.AddListener(OnNightComplete);
	}

	private void OnNightComplete()
	{
		// A timer that is still set means no bonus was granted this night, so nothing is
		// subtracted.
		if (timedEvent != null)
			return;

        runManager.CharacterSheet.AttackDamage -= ATTACK_DAMAGE_INCREASE;
        levelManager.OnNightComplete.RemoveListener(OnNightComplete);
	}
}
