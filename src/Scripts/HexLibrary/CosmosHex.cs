/// <summary>
/// On activation, adds a 0.2 Spectral elite chance through waveModeManager; the description shows
/// the same chance as 20 percent.
/// </summary>
public class CosmosHex : Hex
{
	private const float SPECTRAL_ELITE_CHANCE = 0.2f;

	public override string Description => string.Format(base.Description, 20f);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "Cosmos";

	public override void Activate()
	{
		base.Activate();
		waveModeManager.AddEliteTraitChance(EliteTraitType.Spectral, SPECTRAL_ELITE_CHANCE);
	}
}
