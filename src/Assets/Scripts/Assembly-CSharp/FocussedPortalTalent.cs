/// <summary>
/// Besides the portal transition, increments the critical hit damage multiplier by one. The
/// displayed bonus is the current attack damage, or 5 when there is no run manager.
/// </summary>
public class FocussedPortalTalent : PortalTalent
{
	private const float CRITICAL_STRIKE_DAMAGE_INCREASE = 1f;

	public override string ReferenceName => "Focussed Portal";

	public override string BonusDescription => "Your Critical Strikes deal an additional " + bonusAttackDamage.ToString() + " " + StringUtility.FormatTextToCalculation(1f.ToString() + "x Attack Damage") + " damage";

	private int bonusAttackDamage
	{
		get
		{
			if (runManager == null)
			{
				return 5;
			}
			return runManager.CharacterSheet.AttackDamage;
		}
	}

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), bonusAttackDamage, 1f);
	}

	public override void Equip()
	{
		base.Equip();
		runManager.CharacterSheet.CriticalHitDamageMultiplier++;
	}
}
