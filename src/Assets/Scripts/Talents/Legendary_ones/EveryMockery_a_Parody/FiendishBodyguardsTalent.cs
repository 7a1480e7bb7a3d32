/*
 * Spawns one Gravestone each time a night starts. Through the tag-count base, it raises Knockback
 * Power by 0.15 while at least two Gravestones are active. ProcTalent and RemoveProc add and
 * subtract the same constant, so the stat goes back to its earlier value after each removal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FiendishBodyguardsTalent : AttackTagRequirementTalent
{
    const float KNOCKBACK_INCREASE = 0.15f;
	DecayStatusEffect decay = new DecayStatusEffect();
	const int GRAVESTONES_TO_SPAWN = 1;

	public override string ReferenceName => "Fiendish Bodyguards";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string Description => "Spawn a Gravestone at the start of each night." + base.Description + $"your Helpers gain {KNOCKBACK_INCREASE} Knockback Power";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new GravestonesGameplayElement());

        return elements;
    }

    override public void Equip()
	{
		base.Equip();

		// The night listener is added after the base has set up its attack listeners, and Unequip
		// removes it before the base tears down its own.
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

    override public void Unequip()
	{
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);

		base.Unequip();
	}

    protected override string GetLocalizedDescription()
    {
        // Fills the localized template's slots in this order: required count, knockback amount,
        // then the decay effect's name.
        return string.Format(base.GetLocalizedDescription(), CountRequired, KNOCKBACK_INCREASE, decay.Name);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		// Every phase other than NightInProgress is ignored, so one Gravestone comes per night.
		if (level_phase != LevelPhase.NightInProgress)
		{
			return;
		}

		SummonerClass.SpawnGravestonesInSequence(GRAVESTONES_TO_SPAWN);
	}

	override public void ProcTalent()
	{
		base.ProcTalent();

		runManager.CharacterSheet.KnockbackPower += KNOCKBACK_INCREASE;
	}

	override protected void RemoveProc()
	{
		base.RemoveProc();

		runManager.CharacterSheet.KnockbackPower -= KNOCKBACK_INCREASE;
	}
}
