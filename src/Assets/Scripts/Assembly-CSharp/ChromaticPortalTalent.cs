/*
 * After starting the portal transition, raises the ability cap to five and learns a random ability
 * of the character's class, then places it at slot index 4, which is the fifth slot.
 */
using System;

public class ChromaticPortalTalent : PortalTalent
{
	public override string ReferenceName => "Chromatic Portal";

	public override string BonusDescription => "You gain a 5th Ability Slot and a random Ability";

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.MaximumAbilityCount = 5;
		Ability ability = LearnRandomAbility();
		runManager.CharacterSheet.SwapAbilityToSlot(ability, 4);
	}

	private Ability LearnRandomAbility()
	{
		Ability ability = (Ability)Activator.CreateInstance(runManager.CharacterClass.GetRandomAbilityType());
		runManager.AddAbility(ability, this);
		return ability;
	}
}
