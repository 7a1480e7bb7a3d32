/*
 * Gives kills by throwing-weapon attacks two extra combo counts. Equip subscribes to the combat
 * manager's kill event. OnEnemyKilled checks the attack's tags for the first display gameplay
 * element's AttackTag, and ProcTalent makes the increments. GetGameplayElementsToDisplay supplies
 * that single element.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class StylePointsTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Style Points";
		}
	}

	public override string Description
	{
		get
		{
			return "Kills with " + this.GameplayElementsToDisplay()[0].PluralName + " count as three kills on the Combo Meter";
		}
	}

	public override string Enhancement
	{
		get
		{
			return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].Name);
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	public override bool ShowSynergyDescription
	{
		get
		{
			return true;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].PluralName);
	}

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> list = new List<GameplayElement>();
		list.Add(new ThrowingWeaponGameplayElement());
		return list;
	}

	public override void Equip()
	{
		this.combatManager.OnAttackKilled.AddListener(new UnityAction<Attack, Unit>(this.OnEnemyKilled));
	}

	private void OnEnemyKilled(Attack attack, Unit unit)
	{
		// The tag comes from the display gameplay element, so changing that element also changes
		// which kills qualify.
		if (!attack.Tags.Contains(this.GameplayElementsToDisplay()[0].AttackTag))
		{
			return;
		}
		this.ProcTalent();
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		// Two increments per qualifying kill, made after the base proc handling.
		this.runManager.IncrementComboCount();
		this.runManager.IncrementComboCount();
	}
}
