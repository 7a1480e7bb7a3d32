/*
 * Spawns one Gravestone each time a night starts. While at least two Gravestones are active, it
 * cuts the time between attacks by 10% of its value at the moment the bonus turns on. The amount
 * removed is stored so that RemoveProc can add back exactly that amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GraveyardShiftTalent : AttackTagRequirementTalent
{
	private const float SUMMON_SPEED_INCREASE = 0.1f;
	/// <summary>
	/// Holds the seconds taken off TimeBetweenAttacks by the current proc, or 0 when the bonus is
	/// inactive.
	/// </summary>
	float timeBetweenSummonsRemoved;

	DecayStatusEffect decay = new DecayStatusEffect();
	const int GRAVESTONES_TO_SPAWN = 1;

	public override string ReferenceName => "Graveyard Shift";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string Description => "Spawn a Gravestone at the start of each night." + base.Description + $"you gain {SUMMON_SPEED_INCREASE * 100}% Summon Speed";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new GravestonesGameplayElement());

        return elements;
    }

    protected override string GetLocalizedDescription()
    {
        // SUMMON_SPEED_INCREASE * 100 turns 0.1 into 10 for the percentage slot.
        return string.Format(base.GetLocalizedDescription(), CountRequired, SUMMON_SPEED_INCREASE * 100, decay.Name);
    }

    override public void ProcTalent()
	{
		base.ProcTalent();

		// Scales the current interval. For example, 1.0 s becomes 0.9 s and 0.1 is stored. Later
		// removal adds back that stored 0.1 even if other effects have changed the interval in
		// between.
		timeBetweenSummonsRemoved = runManager.CharacterSheet.TimeBetweenAttacks * SUMMON_SPEED_INCREASE;
		runManager.CharacterSheet.TimeBetweenAttacks -= timeBetweenSummonsRemoved;
	}

	override protected void RemoveProc()
	{
		base.RemoveProc();

		runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenSummonsRemoved;
		// Cleared so that the field again reflects that nothing is removed.
		timeBetweenSummonsRemoved = 0f;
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
		// The base unhooks the attack listeners and undoes any active proc before the night
		// listener is removed.
		base.Unequip();

		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
	}
}
