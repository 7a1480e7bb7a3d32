/// <summary>
/// Combo-level talent that grants five random Common talents when it procs; ComboLevelForProc gives
/// the ComboLevelIncreaseTalent base 3 and MaxProcsPerDay gives 1. This class adds the reward in
/// ProcTalent and exposes the inherited canProc as its enhancement state.
/// </summary>
public class PureBrillianceTalent : ComboLevelIncreaseTalent
{
	public override string ReferenceName
	{
		get
		{
			return "Pure Brilliance";
		}
	}

	public override string Description
	{
		get
		{
			return "When you gain a [" + this.GetRequiredComboLevelName() + "] Combo you permanently gain " + 5.ToString() + " random Common Talents";
		}
	}

	public override string Enhancement
	{
		get
		{
			return string.Format(base.Enhancement, this.GetRequiredComboLevelName());
		}
	}

	public override bool HasEnhancement
	{
		get
		{
			// The enhancement is shown only while canProc is true.
			return this.canProc;
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	public override int MaxProcsPerDay
	{
		get
		{
			return 1;
		}
	}

	public override int ComboLevelForProc
	{
		get
		{
			return 3;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), this.GetRequiredComboLevelName(), 5);
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		// The reward comes after the base proc handling, and its count of 5 matches the number in
		// both description texts.
		this.runManager.CharacterClass.AddRandomCommonTalents(5);
	}

	private const int COMMON_TALENTS_TO_ADD = 5;

	private const int REQUIRED_COMBO_LEVEL = 3;
}
