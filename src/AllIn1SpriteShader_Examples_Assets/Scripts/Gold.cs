/// <summary>
/// Resource capped at 999999999 that never resets at day start, has no bar or gain particles, and
/// gains the sheet's GoldPerTick on each tick when that value is positive.
/// </summary>
public class Gold : Resource
{
	public const int MAXIMUM_GOLD = 999999999;

	protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.NoChange;

    public override bool HideResourceBar => true;

    protected override int absoluteMaximumResource => MAXIMUM_GOLD;

    public override bool ShowResourceGainParticles => false;

    public override void ApplyTick()
    {
        base.ApplyTick();

        // A zero or negative GoldPerTick adds nothing.
        if (runManager.CharacterSheet.GoldPerTick > 0) 
            ChangeCurrentResource(runManager.CharacterSheet.GoldPerTick);
    }
}
