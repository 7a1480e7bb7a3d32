/*
 * Each trap hit cuts the time between attacks by 3% of its current value and banks the amount
 * removed. When the night completes, OnNightComplete gives the whole banked amount back and resets
 * the bank to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SpringLoadedTalent : OnBasicAttackHitTalent
{
	private const float ATTACK_SPEED_INCREASE = 0.03f;
	private float timeBetweenAttacksRemoved;
	public override string ReferenceName => "Spring Loaded";
	public override string Description => $"Every time a Trap Detonates you gain {ATTACK_SPEED_INCREASE * 100f}% Attack Speed until the end of the Night";
	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> gameplayElements = new List<GameplayElement>();
		gameplayElements.Add(new TrapsGameplayElement());
		return gameplayElements;
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), ATTACK_SPEED_INCREASE * 100f);
	}

	public override void Equip()
	{
		base.Equip();
		levelManager.OnNightComplete.AddListener(OnNightComplete);
	}

	private void OnNightComplete()
	{
		runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
		timeBetweenAttacksRemoved = 0f;
	}

	public override void OnBasicAttackHit(Attack attack)
	{
	}

	/// <summary>
	/// Only attacks tagged "Trap" count. The basic-hit hook above is left empty, so ordinary hits
	/// never proc this talent.
	/// </summary>
	protected override void OnAttackHit(Attack attack)
	{
		bool isTrapAttack = attack.Tags.Contains("Trap");
		if (!isTrapAttack)
			return;
		ProcTalent();
	}

	public override void ProcTalent()
	{
		base.ProcTalent();

		// The cut compounds. From 1.0 the first proc removes 0.03 (leaving 0.97) and the next
		// removes 0.0291 (leaving 0.9409), so 0.0591 is banked for restoring at night end.
		float attackSpeedAdded = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE;
		runManager.CharacterSheet.TimeBetweenAttacks -= attackSpeedAdded;
		timeBetweenAttacksRemoved += attackSpeedAdded;
	}
}
