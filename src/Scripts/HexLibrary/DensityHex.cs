/// <summary>
/// On activation, raises tg.CurrentEnemyFlatBonusHealth by 3, stacking per activation; the
/// description shows that same 3.
/// </summary>
public class DensityHex : Hex
{
	private const int HEALTH_INCREASE = 3;

	public override string Description => string.Format(base.Description, HEALTH_INCREASE);

	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "Atomize";

	public override void Activate()
	{
		base.Activate();
		tg.CurrentEnemyFlatBonusHealth += HEALTH_INCREASE;
	}
}
