/*
 * Spawns one Gravestone each time a night starts. While at least two Gravestones are active, it
 * shortens the raw interval between resource ticks by 20%, so MP comes in more often. The exact
 * amount taken off is stored so that RemoveProc restores the interval precisely.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HallowedGroundTalent : AttackTagRequirementTalent
{
	private const float MP_REGEN_INCREASE = 0.2f;
	/// <summary>
	/// Holds the seconds removed from rawTimeBetweenResourceTicks by the current proc, or 0 when
	/// the bonus is inactive.
	/// </summary>
	float timedBetweenResourceTicksRemoved;

	DecayStatusEffect decay = new DecayStatusEffect();
	const int GRAVESTONES_TO_SPAWN = 1;

	public override string ReferenceName => "Hallowed Ground";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string Description => "Spawn a Gravestone at the start of each night." + base.Description + $"you gain {MP_REGEN_INCREASE * 100}% MP Regeneration Rate";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new GravestonesGameplayElement());

        return elements;
    }

    protected override string GetLocalizedDescription()
    {
        // MP_REGEN_INCREASE * 100 turns 0.2 into 20 for the percentage slot, followed by the decay
        // effect's name.
        return string.Format(base.GetLocalizedDescription(), CountRequired, MP_REGEN_INCREASE * 100, decay.Name);
    }

    override public void ProcTalent()
	{
		base.ProcTalent();

		// For example, a raw interval of 2.0 becomes 1.6, and 0.4 is stored for RemoveProc to add
		// back.
		timedBetweenResourceTicksRemoved = runManager.CharacterSheet.rawTimeBetweenResourceTicks * MP_REGEN_INCREASE;
		runManager.CharacterSheet.rawTimeBetweenResourceTicks -= timedBetweenResourceTicksRemoved;
	}

	override protected void RemoveProc()
	{
		base.RemoveProc();

		runManager.CharacterSheet.rawTimeBetweenResourceTicks += timedBetweenResourceTicksRemoved;
		// Reset so the stored amount matches the inactive state.
		timedBetweenResourceTicksRemoved = 0f;
	}

	override public void Equip()
	{
		base.Equip();

		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		if (level_phase != LevelPhase.NightInProgress)
		{
			return;
		}

		SummonerClass.SpawnGravestonesInSequence(GRAVESTONES_TO_SPAWN);
	}

	override public void Unequip()
	{
		// Base teardown runs first and removes any active bonus, then the night-start listener is
		// detached.
		base.Unequip();

		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}
}
