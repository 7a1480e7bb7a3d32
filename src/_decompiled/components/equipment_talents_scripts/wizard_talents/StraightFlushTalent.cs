/// <summary>
/// Adds 0.25 to the ability power multiplier per learned ability: Equip adds count × 0.25 for
/// abilities already known, and each OnAbilityGained adds another 0.25 and procs.
/// abilityDamageAdded keeps the running total so Unequip removes exactly that amount. Example:
/// equipping with 3 abilities adds 0.75, and gaining one more brings the total to 1.0.
/// </summary>
public class StraightFlushTalent : OnAbilityGainedTalent
{
	public float ABILITY_DAMAGE_BONUS = 0.25f;

	private float abilityDamageAdded;

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Straight Flush";

	public override string Description => "Gain " + (100f * ABILITY_DAMAGE_BONUS) + "% Bonus Ability Damage for each Ability learnt";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 100f * ABILITY_DAMAGE_BONUS);
	}

	public override void Equip()
	{
		base.Equip();
		int abilityCount = runManager.CharacterSheet.AbilityList.Count;
		runManager.CharacterSheet.AbilityPowerMultiplier += (float)abilityCount * ABILITY_DAMAGE_BONUS;
		abilityDamageAdded += (float)abilityCount * ABILITY_DAMAGE_BONUS;
	}

	public override void Unequip()
	{
		base.Unequip();
		runManager.CharacterSheet.AbilityPowerMultiplier -= abilityDamageAdded;
		abilityDamageAdded = 0f;
	}

	protected override void OnAbilityGained(Ability ability)
	{
		runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_DAMAGE_BONUS;
		abilityDamageAdded += ABILITY_DAMAGE_BONUS;
		ProcTalent();
	}
}
