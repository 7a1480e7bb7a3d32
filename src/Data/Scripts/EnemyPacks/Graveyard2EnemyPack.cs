/// <summary>
/// Tunes the inherited Afterlife pack to add two gravestones that spawn Skelebob with a bonus
/// health ratio of 1, and fills the Afterlife description with the count and plural name.
/// </summary>
public class Graveyard2Pack : AfterlifePack {
	public override string Description { get { return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Afterlife-Description"), gravestonesToAdd, pluralNameForEnemies); } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override int gravestonesToAdd { get { return 2; } }
	protected override string enemyForGravestonesToSpawn { get { return "Skelebob"; } }
	protected override float BonusHealthRatio { get { return 1f; } }
}
