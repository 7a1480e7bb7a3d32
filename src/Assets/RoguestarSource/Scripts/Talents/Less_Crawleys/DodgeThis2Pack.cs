/// <summary>
/// A variant of DodgeThisPack with Omegoo as the base and Mega Blob as the spawned enemy, a slower
/// 0.4 speed, and half health.
/// </summary>
public class DodgeThis2Pack : DodgeThisPack
{
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override string baseEnemy => "Omegoo";
    protected override string spawnEnemy => "Mega Blob";
    protected override float SoftMovementSpeedOverride => 0.4f;
    protected override float BonusHealthRatio => -0.5f;
}
