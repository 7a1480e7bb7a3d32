/// <summary>
/// Legendary AfterlifePack variant that adds four gravestones spawning Dr. Bones, with bonus health
/// ratio 2. Its description fills the count and the enemies' plural name.
/// </summary>
public class Graveyard3Pack : AfterlifePack
{
	public override string Description => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Afterlife-Description"), gravestonesToAdd, pluralNameForEnemies);

	public override TalentRarity Rarity => TalentRarity.Legendary;

	protected override int gravestonesToAdd => 4;

	protected override string enemyForGravestonesToSpawn => "Dr. Bones";

	protected override float BonusHealthRatio => 2f;
}
