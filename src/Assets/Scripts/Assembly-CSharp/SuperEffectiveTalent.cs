/*
 * Damages an enemy each time any status effect is applied to it, through the combat manager's
 * status-applied event, by an amount scaled by Ability Power.
 */
using UnityEngine;

public class SuperEffectiveTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Super Effective";
		}
	}

	public override string Description
	{
		get
		{
			return "Whenever a Status Effect is applied to an enemy from any source they take " + this.Damage.ToString() + " " + StringUtility.FormatTextToCalculation(2.ToString() + "x Ability Power", true, false) + " damage";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	private int Damage
	{
		get
		{
			if (!(this.runManager == null))
			{
				// Example: an AbilityPowerMultiplier of 1.6 gives floor(3.2) = 3 damage; with no
				// run manager the shown value is the base 2.
				return Mathf.FloorToInt(2f * this.runManager.CharacterSheet.AbilityPowerMultiplier);
			}
			return 2;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), this.Damage, 2);
	}

	public override void Equip()
	{
		this.combatManager.OnStatusEffectApplied.AddListener(new UnityEngine.Events.UnityAction<StatusEffect, EnemyUnit>(this.OnStatusEffectApplied));
	}

	private void OnStatusEffectApplied(StatusEffect status_effect, EnemyUnit enemy_unit)
	{
		// Damage is recomputed on every application, so it follows the current Ability Power.
		enemy_unit.TryTakeDamage(this.Damage, null, false, null);
		this.ProcTalent();
	}

	private const int ABILITY_POWER_MULTIPLIER = 2;
}
