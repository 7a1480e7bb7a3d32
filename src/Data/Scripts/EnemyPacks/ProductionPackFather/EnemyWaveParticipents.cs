/// <summary>
/// One scheduled spawn in a pack's wave: enemy reference, time offset, travel direction, height,
/// elite trait and stat tweaks.
/// </summary>
public class EnemyWaveParticipent {
	public string EnemyReference;
	public float SpawnTimeOffset;
	public Direction TravelDirection;
	public float HeightOffset = 0.0f;
	public EliteTraitType EliteTrait = EliteTraitType.None;
	public float BonusHealthRatio = 0.0f;
	public float ScaleMultiplier = -1.0f;
	public float SoftMovementSpeedOverride = -1.0f;
}
