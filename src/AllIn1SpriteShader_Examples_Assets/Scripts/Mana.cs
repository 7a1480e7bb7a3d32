/// <summary>
/// Resource that refills at day start and gains 5 on every tick.
/// </summary>
public class Mana : Resource
{
    protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.Refill;

	public override void ApplyTick()
	{
		base.ApplyTick();
        ChangeCurrentResource(5);
	}
}
