public class UnboundPowerTalent : Talent
{
	private const float UNLEASHED_ABILITY_DURATION_INCREASE = 0.5f;

	private const int MAXIMUM_RAGE = 5;

	public override string ReferenceName => "Unbound Power";

	public override string Description => "Gain " + 5 + " Maximum Rage. Your Unleashed Abilities last for an additional " + 0.5f + " seconds per 10 Rage used";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 5, 0.5f);
	}

	public override void Equip()
	{
		runManager.AddMaxResource(5, false);
		// This bonus time is added to the sheet. By the description it applies per 10 Rage used,
		// so spending 30 Rage gives 1.5 s.
		runManager.CharacterSheet.UnleashedAbilityBonusTimePerRageCost += 0.5f;
	}
}
