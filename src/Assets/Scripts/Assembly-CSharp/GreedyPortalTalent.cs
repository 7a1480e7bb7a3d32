/// <summary>
/// Besides the portal transition, takes each potion ability's remaining charges and adds that count
/// both to its ability-specific charge addition and as gained charges. For example, 3 remaining
/// charges adds 3 to each.
/// </summary>
public class GreedyPortalTalent : PortalTalent
{
	public override string ReferenceName => "Greedy Portal";

	public override string BonusDescription => "Each Potion Ability you have doubles its charges";

	public override void Equip()
	{
		base.Equip();
		for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
		{
			Ability ability = runManager.CharacterSheet.AbilityList[i];
			if (!ability.IsPotionAbility) continue;
			int chargesRemaining = ability.ChargesRemaining;
			ability.AbilitySpecificChargesAddition = ability.AbilitySpecificChargesAddition + chargesRemaining;
			ability.GainCharges(chargesRemaining);
		}
	}
}
