/// <summary>
/// Tunes the inherited DPS race pack: Tronk is the enemy, at 1.25 scale, a health ratio of 4 and
/// soft speed 0.25, and the localized description is filled with that enemy's name.
/// </summary>
public class DPSRace2Pack : DPSRacePack {
	public override string Description { get { return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-DPSRace-Description"), GetEnemyToSpawn().Name); } }
	public override TalentRarity Rarity { get { return TalentRarity.Epic; } }
	protected override string EnemyReference { get { return "Tronk"; } }
	public override string RepresentativeEnemyReference { get { return "Tronk"; } }
	protected override float ScaleMultiplier { get { return 1.25f; } }
	protected override float HealthRatio { get { return 4f; } }
	protected override float SoftMovementSpeedOverride { get { return 0.25f; } }
}
