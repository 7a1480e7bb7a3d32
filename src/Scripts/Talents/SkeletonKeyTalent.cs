/*
 * Legendary talent that starts a repeating 10-second timer on Equip. Each time the timer ends, it
 * first schedules the next one. Then, only during NightInProgress, it picks a random SummonAbility
 * from the character's ability list and activates it. With no summon abilities learned, a tick
 * does nothing but keep the timer going.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkeletonKeyTalent : Talent
{
    // Fields
    private const float TIME_BETWEEN_PROCS = 10.0f;

    // Properties
    public override string ReferenceName =>  "Skeleton Key";
    public override string Description => "Every " + TIME_BETWEEN_PROCS.ToString() + " seconds you cast a random Helper Ability you have learned with no cost";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), TIME_BETWEEN_PROCS);
	}

	public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(DetnelatChallenge);


    // METHODS
    public override void Equip()
    {
        GenerateTimedEvent();
    }

    private void GenerateTimedEvent()
    {
        qn.AddTimedEvent(TIME_BETWEEN_PROCS).OnTimedEventEnded.AddListener(TryProc);
    }

    private void TryProc(TimedEvent timed_event)
    {
        // Rescheduling before the early returns keeps the cycle alive through non-Night phases and
        // empty ability lists.
        GenerateTimedEvent();

        if (levelManager.CurrentLevelPhase != LevelPhase.NightInProgress)
        {
            return;
        }

        List<SummonAbility> possibleSummonAbilities = new List<SummonAbility>();
        for (int abilityIndex = 0; abilityIndex < runManager.CharacterSheet.AbilityList.Count; abilityIndex++)
        {
            SummonAbility ability = runManager.CharacterSheet.AbilityList[abilityIndex] as SummonAbility;
            if (ability != null)
            {
                possibleSummonAbilities.Add(ability);
            }
        }

        if (possibleSummonAbilities.Count == 0)
        {
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count-1; with three candidates it is 0, 1 or 2.
        possibleSummonAbilities[Random.Range(0, possibleSummonAbilities.Count)].Activate(true, false, false);
        ProcTalent();
    }
}
