/// <summary>
/// Epic TripletsPack variant using Omegoo at a 0.9 movement speed ratio with 4.5 seconds between
/// spawns. Its description fixes the count at 3 and shows the unit's name.
/// </summary>
public class Triplets3Pack : TripletsPack
{
	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string RepresentativeTalentIcon => "SummonOmegoo";

	protected override string EnemyName => "Omegoo";

	protected override float MovementSpeedRatio => 0.9f;

	protected override float TimeBetweenSpawns => 4.5f;

	public override string Description => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Triplets-Description"), 3, GetEnemyUnit().Name);
}
