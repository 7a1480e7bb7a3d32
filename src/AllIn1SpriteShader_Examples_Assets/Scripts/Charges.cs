/*
 * Resource that is emptied at each day start and shows no resource bar.
 */
using UnityEngine;
public class Charges : Resource
{
	protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.Empty;
    public override bool HideResourceBar => true;
}
