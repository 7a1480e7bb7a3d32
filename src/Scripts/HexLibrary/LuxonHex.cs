/// <summary>
/// On activation, adds 0.25 to tg.CurrentEnemyFlatBonusMovementSpeed, stacking per activation; the
/// description shows it as 25.
/// </summary>
public class LuxonHex : Hex
{
	private const float MOVEMENT_SPEED_INCREASE = 0.25f;

	public override string Description => string.Format(base.Description, 25f);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "AttackSpeedUp";

	public override void Activate()
	{
		base.Activate();
		tg.CurrentEnemyFlatBonusMovementSpeed += 0.25f;
	}
}
