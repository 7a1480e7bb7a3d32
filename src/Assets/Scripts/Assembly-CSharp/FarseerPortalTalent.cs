/// <summary>
/// Picks its bonus from the current talent view distance bonus ratio. Below 1, it adds 0.5 to that
/// ratio; otherwise it adds 0.25 to the base experience bonus ratio. The description and suffix
/// apply the same test, and with no run manager they show the view bonus. For example, a ratio of
/// 0.5 becomes 1.0, so a later copy grants experience instead.
/// </summary>
public class FarseerPortalTalent : PortalTalent
{
	private const float VISION_RANGE_INCREASE = 0.5f;

	private const float BACKUP_EXPERIENCE_INCREASE = 0.25f;

	public override string ReferenceName => "Farseer Portal";

	public override string BonusDescription
	{
		get
		{
			if (runManager == null || runManager.CharacterSheet.TalentViewDistanceBonusRatio < 1f)
			{
				return "Increase the light provided by Talents on the Talent Tree by " + 50f.ToString() + "%";
			}
			return "Increases experience gained by " + 25f.ToString() + "%";
		}
	}

	protected override string GetSuffix()
	{
		if (runManager == null || runManager.CharacterSheet.TalentViewDistanceBonusRatio < 1f)
		{
			return string.Format(base.GetSuffix(), 50f);
		}
		return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-FarseerPortal-DescriptionSuffixBackup"), 25f);
	}

	public override void Equip()
	{
		base.Equip();
		if (runManager.CharacterSheet.TalentViewDistanceBonusRatio < 1f)
		{
			runManager.CharacterSheet.TalentViewDistanceBonusRatio += 0.5f;
		}
		else
		{
			runManager.CharacterSheet.BaseExperienceBonusRatio += 0.25f;
		}
	}
}
