/// <summary>
/// Legendary CrawleyJockeyPack variant with eight Tronk riders. Its description fills the localized
/// template with that count and the spawned unit's plural name.
/// </summary>
public class CrawleyJockey3Pack : CrawleyJockeyPack
{
	public override string Description => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-CrawleyJockey-Description"), crawleyJockeysToSpawn, GetCrawleyJockeyToSpawn().PluralName);

	public override TalentRarity Rarity => TalentRarity.Legendary;

	protected override string crawleyJockeyRider => "Tronk";

	protected override int crawleyJockeysToSpawn => 8;
}
