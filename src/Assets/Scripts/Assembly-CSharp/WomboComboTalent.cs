/// <summary>
/// Enchant talent that adds 0.4 to the character's Ability Power multiplier for 3 seconds with
/// stacking allowed; AddEnchant and RemoveEnchant apply and undo the same amount and are each given
/// a TimedEvent.
/// </summary>
public class WomboComboTalent : WeaponEnchantTalent
{
	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Rare;
		}
	}

	public override string ReferenceName
	{
		get
		{
			return "Flawless Execution";
		}
	}

	public override string Description
	{
		get
		{
			// Example: 0.4 shows as 40%, and the Duration of 3 prints as 3.
			return "Whenever you use an Ability, you gain " + (100f * this.ABILITY_DAMAGE_TO_GAIN).ToString() + "% Ability Power for " + this.Duration.ToString() + " second";
		}
	}

	protected override float Duration
	{
		get
		{
			return 3f;
		}
	}

	protected override bool allowStacking
	{
		get
		{
			// If overlapping enchants stack, each adds its own 0.4 and removes it when it ends, so
			// two active enchants give +0.8.
			return true;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), (100f * this.ABILITY_DAMAGE_TO_GAIN).ToString(), this.Duration);
	}

	protected override void AddEnchant(TimedEvent timed_event)
	{
		this.runManager.CharacterSheet.AbilityPowerMultiplier += this.ABILITY_DAMAGE_TO_GAIN;
	}

	protected override void RemoveEnchant(TimedEvent timed_event)
	{
		// This subtracts exactly what AddEnchant added, so the multiplier returns to its earlier
		// value once every enchant has ended.
		this.runManager.CharacterSheet.AbilityPowerMultiplier -= this.ABILITY_DAMAGE_TO_GAIN;
	}

	/// <summary>
	/// A field rather than a const; changing it while an enchant is active would make the removal
	/// differ from the addition.
	/// </summary>
	protected float ABILITY_DAMAGE_TO_GAIN = 0.4f;
}
