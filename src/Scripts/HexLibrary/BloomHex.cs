/// <summary>
/// On activation, adds 6 to the shared tg.BloomHealthToGain, stacking per activation; the
/// description shows 6 and the 5-second delay.
/// </summary>
public class BloomHex : Hex
{
	private const int HEALTH_POINTS_TO_GAIN = 6;

	public const float BLOOM_DELAY = 5f;

	public const float SCALE_INCREASE = 0.1f;

	public override string Description => string.Format(base.Description, 6, 5f);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "Forage";

	public override void Activate()
	{
		base.Activate();
		tg.BloomHealthToGain += 6;
	}
}
