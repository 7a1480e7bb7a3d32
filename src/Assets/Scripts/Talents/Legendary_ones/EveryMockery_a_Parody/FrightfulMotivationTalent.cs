/*
 * Spawns one Gravestone each time a night starts. While at least two Gravestones are active, it
 * adds 2 to both the ability-Helper bonus damage and Attack Damage. Activation and removal are
 * driven by the tag-count base, which calls ProcTalent and RemoveProc once per threshold crossing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FrightfulMotivationTalent : AttackTagRequirementTalent
{
	private const int HELPER_ATTACK_INCREASE = 2;
	DecayStatusEffect decay = new DecayStatusEffect();
	const int GRAVESTONES_TO_SPAWN = 1;

	public override string ReferenceName => "Frightful Motivation";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string Description => "Spawn a Gravestone at the start of each night." + base.Description + $"your Helpers gain {HELPER_ATTACK_INCREASE} Attack Damage";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new GravestonesGameplayElement());

        return elements;
    }

    protected override string GetLocalizedDescription()
    {
        // Template slots, in order: required count, the damage increase of 2, then the decay
        // effect's name.
        return string.Format(base.GetLocalizedDescription(), CountRequired, HELPER_ATTACK_INCREASE, decay.Name);
    }

    override public void Equip()
	{
		base.Equip();

		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
	}

	override public void Unequip()
	{
		levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);

		base.Unequip();
	}

	private void OnLevelPhaseEntered(LevelPhase level_phase)
	{
		// Only the change into NightInProgress spawns a Gravestone, and every other phase returns
		// early.
		if (level_phase != LevelPhase.NightInProgress)
		{
			return;
		}

		SummonerClass.SpawnGravestonesInSequence(GRAVESTONES_TO_SPAWN);
	}

	override public void ProcTalent()
	{
		base.ProcTalent();

		// Raises two separate stats by the same constant. RemoveProc lowers both by the same
		// amount, so neither drifts after repeated proc and removal cycles.
		runManager.CharacterSheet.BonusDamageOnAbilityHelpers += HELPER_ATTACK_INCREASE;
		runManager.CharacterSheet.AttackDamage += HELPER_ATTACK_INCREASE;
    }

	override protected void RemoveProc()
	{
		base.RemoveProc();

		runManager.CharacterSheet.BonusDamageOnAbilityHelpers -= HELPER_ATTACK_INCREASE;
		runManager.CharacterSheet.AttackDamage -= HELPER_ATTACK_INCREASE;
	}
}
