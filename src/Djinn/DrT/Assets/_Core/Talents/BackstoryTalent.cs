/*
 * Once the player's resource is initialised, this grants the run's player one extra resource, so
 * the bonus is added after the starting value is set.
 */
using UnityEngine;

public class BackstoryTalent : Talent
{
	public override string ReferenceName => "Backstory";

	public override string Description => "You begin the run with a Trophy";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override void Equip()
	{
		playerUnit.OnResourceInitialised.AddListener(OnResourceInitialised);
	}

	private void OnResourceInitialised()
	{
		runManager.PlayerInstance.GainResource(1);
	}
}
