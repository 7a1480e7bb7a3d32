/// <summary>
/// On activation, sets tg.HasWraith to true; activating it again changes nothing further.
/// </summary>
public class WraithHex : Hex
{
	public override TalentRarity Rarity => TalentRarity.Common;

	public override string RepresentativeTalentIcon => "SpookySigil";

	public override void Activate()
	{
		base.Activate();
		tg.HasWraith = true;
	}
}
