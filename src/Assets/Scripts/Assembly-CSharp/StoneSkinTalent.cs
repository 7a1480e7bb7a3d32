/// <summary>
/// Adds 10 max health on equip and, once max health reaches 100, sets health-regeneration healing
/// to 10 a single time. TryProc runs right after equip and after every later max-health increase,
/// and hasProcced keeps it from applying again.
/// </summary>
public class StoneSkinTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Stone Skin";
		}
	}

	public override string Description
	{
		get
		{
			return string.Concat(new string[]
			{
				"Increases Health Points by ",
				10.ToString(),
				". If you have ",
				100.ToString(),
				" or more Max HP your Health Regeneration Heals you for double (",
				10.ToString(),
				")"
			});
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 10, 100, 10);
	}

	public override void Equip()
	{
		// This increase comes before the listener is added, so it does not reach TryProc through
		// the event; the direct TryProc call covers it.
		this.runManager.AddMaxHealth(10, true);
		this.runManager.OnMaxHealthAdded.AddListener(new UnityEngine.Events.UnityAction(this.TryProc));
		this.TryProc();
	}

	private void TryProc()
	{
		// Example: 95 max HP plus the 10 gives 105, which procs at once; at 80 it waits for later
		// increases.
		if (!this.hasProcced && this.runManager.CharacterSheet.MaxHealthPoints >= 100)
		{
			this.ProcTalent();
		}
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		// The value is assigned rather than added, replacing any earlier HealthRegenHeal.
		this.runManager.CharacterSheet.HealthRegenHeal = 10;
		this.hasProcced = true;
	}

	public override void Unequip()
	{
	}

	public const int HEALTH_INCREASE = 10;

	private const int HEALTH_REQUIREMENT_FOR_MORE_HEALTH_REGEN = 100;

	private const int HEALTH_REGEN_AMOUNT = 10;

	private bool hasProcced;
}
