/// <summary>
/// On activation, adds 0.25 to tg.MovementSpeedAfterFirstHit, stacking per activation; the
/// description shows it as 25.
/// </summary>
public class VengenceHex : Hex
{
	private const float MOVEMENT_SPEED_TO_GAIN = 0.25f;

	public override string Description => string.Format(base.Description, 25f);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "Chainsaws";

	public override void Activate()
	{
		base.Activate();
		tg.MovementSpeedAfterFirstHit += 0.25f;
	}
}
