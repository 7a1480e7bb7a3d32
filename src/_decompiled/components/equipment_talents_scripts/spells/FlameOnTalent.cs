/*
 * Adds 3 to the character sheet's AdditionalBurningDamage on Equip, so Burning deals 3 more damage
 * per second. Burning is listed as the displayed status effect, and its name fills both
 * descriptions.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class FlameOnTalent : Talent
{
	private const int EXTRA_BURNING_DAMAGE = 3;

	public override string ReferenceName => "Flame On";

	public override string Description => StatusEffectsToDisplay()[0].Name + " deals an additional " + 3 + " damage per second";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, 3);
	}

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
		List<StatusEffect> list = new List<StatusEffect>();
		list.Add(new BurningStatusEffect());
		return list;
	}

	public override void Equip()
	{
		runManager.CharacterSheet.AdditionalBurningDamage += 3;
	}
}
