/// <summary>
/// On activation, adds a 0.2 Defiant elite chance through waveModeManager; the description shows
/// the same chance as 20 percent.
/// </summary>
public class ForgeryHex : Hex
{
	private const float DEFIANT_ELITE_CHANCE = 0.2f;

	public override string Description => string.Format(base.Description, 20f);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "DefiantStance";

	public override void Activate()
	{
		base.Activate();
		waveModeManager.AddEliteTraitChance(EliteTraitType.Defiant, DEFIANT_ELITE_CHANCE);
	}
}
