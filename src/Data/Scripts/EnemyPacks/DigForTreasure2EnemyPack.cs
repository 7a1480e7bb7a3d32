/// <summary>
/// Tunes the inherited dig pack to three for tattysToSpawn, Gulf as the enemy to dig and Mega Blob
/// to dig up, with a burrow distance override of -1; the description shows all three.
/// </summary>
public class DigForTreasure2Pack : DigForTreasurePack {
	public override string Description { get { return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-DigForTreasure-Description"), tattysToSpawn, GetEnemyToDig().Name, GetEnemyToDigUp().Name); } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override int tattysToSpawn { get { return 3; } }
	protected override string enemyToDig { get { return "Gulf"; } }
	protected override string enemyToDigUp { get { return "Mega Blob"; } }
	protected override float burrownDistanceOverride { get { return -1; } }
}
