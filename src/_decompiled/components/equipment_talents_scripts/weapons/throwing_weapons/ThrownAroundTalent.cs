/*
 * Confuses enemies that are knocked back far enough. On Equip it listens to the combat manager's
 * enemy knockback event; for a distance of at least 0.75 it tries to add a new
 * ConfusedStatusEffect and procs. Unequip removes the listener.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class ThrownAroundTalent : Talent
{
	private const float KNOCKBACK_REQUIREMENT = 0.75f;

	public override string ReferenceName => "Thrown Around";

	public override string Description => "Whenever you knockback an enemy at least " + KNOCKBACK_REQUIREMENT + " distance they become " + StatusEffectsToDisplay()[0].Name;

	public override string Enhancement => string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name);

	public override TalentRarity Rarity => TalentRarity.Epic;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), KNOCKBACK_REQUIREMENT, StatusEffectsToDisplay()[0].Name);
	}

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
		List<StatusEffect> list = new List<StatusEffect>();
		list.Add(new ConfusedStatusEffect());
		return list;
	}

	public override void Equip()
	{
		combatManager.OnEnemyUnitKnockedBack.AddListener(OnEnemyKnockedBack);
	}

	public override void Unequip()
	{
		combatManager.OnEnemyUnitKnockedBack.RemoveListener(OnEnemyKnockedBack);
	}

	private void OnEnemyKnockedBack(EnemyUnit unit, float knockback_distance)
	{
		// Example: a knockback of 0.6 is ignored and 0.75 qualifies. The proc happens whatever
		// TryAddStatusEffect returns.
		if (knockback_distance >= KNOCKBACK_REQUIREMENT)
		{
			unit.TryAddStatusEffect(new ConfusedStatusEffect());
			ProcTalent();
		}
	}
}
