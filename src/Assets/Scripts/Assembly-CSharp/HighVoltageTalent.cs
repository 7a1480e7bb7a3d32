/*
 * Whenever a shocked effect is applied to an enemy, also tries to add a wounded one. Equip
 * subscribes to the combat manager's status-applied event, and the handler filters by type, adds
 * the second effect and procs. GetStatusEffectsToDisplay lists shocked then wounded, and the text
 * members index into it in that order.
 */
using System.Collections.Generic;

public class HighVoltageTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "High Voltage";
		}
	}

	public override string Description
	{
		get
		{
			// Indices 0 and 1 follow the order of GetStatusEffectsToDisplay, so reordering that
			// list swaps the wording.
			return "Whenever you apply " + this.GetStatusEffectsToDisplay()[0].Name + " you also apply " + this.GetStatusEffectsToDisplay()[1].Name;
		}
	}

	public override string Enhancement
	{
		get
		{
			return string.Format(base.Enhancement, this.GetStatusEffectsToDisplay()[0].Name, this.GetStatusEffectsToDisplay()[1].Name);
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), this.GetStatusEffectsToDisplay()[0].Name, this.GetStatusEffectsToDisplay()[1].Name);
	}

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
		List<StatusEffect> list = new List<StatusEffect>();
		list.Add(new ShockedStatusEffect());
		list.Add(new WoundedStatusEffect());
		return list;
	}

	public override void Equip()
	{
		this.combatManager.OnStatusEffectApplied.AddListener(new UnityEngine.Events.UnityAction<StatusEffect, EnemyUnit>(this.OnStatusEffectApplied));
	}

	private void OnStatusEffectApplied(StatusEffect status_effect, EnemyUnit enemy_unit)
	{
		// If adding the wounded effect raises this event again, this type check returns, so the
		// handler does not chain.
		if (!(status_effect is ShockedStatusEffect))
		{
			return;
		}
		enemy_unit.TryAddStatusEffect(new WoundedStatusEffect());
		// TryAddStatusEffect's result is not checked, so the talent procs even if the wounded
		// effect was refused.
		this.ProcTalent();
	}
}
