/// <summary>
/// Raises the shop offer probabilities on the shared character sheet when equipped. The legendary,
/// epic and ability chances each rise by LEGENDARY_TALENT_PROBABILITY (0.01), and the rare chance
/// rises by 0.075. Every change is added, so it stacks with other sources, and the localized
/// description is filled with a fixed 50.
/// </summary>
public class BlackFridayTalent : Talent
{
	public const float LEGENDARY_TALENT_PROBABILITY = 0.01f;
	private const float NON_COMMON_TALENT_PROBABILITY_INCREASE = 0.5f;
	
	public override string ReferenceName => "Black Friday";

	public override string Description => "Shops can now contain Legendary Talents and the chance for Rare, Epic and Ability Talents to appear in the Shop is increased by " + (NON_COMMON_TALENT_PROBABILITY_INCREASE * 100).ToString() + "%";

	public override TalentRarity Rarity => TalentRarity.Epic;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 50f);
	}

	public override void Equip()
	{
		runManager.CharacterSheet.ShopLegendaryProbability += LEGENDARY_TALENT_PROBABILITY;
		runManager.CharacterSheet.ShopRareProbability += 0.075f;
		runManager.CharacterSheet.ShopEpicProbability += LEGENDARY_TALENT_PROBABILITY;
		runManager.CharacterSheet.ShopAbilityProbability += LEGENDARY_TALENT_PROBABILITY;
	}

	public override void Unequip()
	{
	}
}
