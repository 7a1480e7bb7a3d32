/*
 * Subclasses act in ProcTalent, which fires each time a shop is entered.
 */
using UnityEngine.Events;

public abstract class SpreeTalent : Talent
{
	protected SpreeTalent()
	{
	}

	public override void Equip()
	{
		runManager.OnShopEntered.AddListener(ProcTalent);
	}
}
