/*
 * Refunds an ability's effective cost the first time each ability is used. Used abilities are
 * tracked in a list, and the list is emptied whenever any level phase is entered.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvilSchemeTalent : Talent
{
	List<Ability> abilityCostsRefunded = new List<Ability>();

	public override string ReferenceName => "Evil Scheme";

	public override string Description => "Once per Night, The first use of each Ability you have costs no Magic Points";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override void Equip()
	{
		levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
		runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
	}

	private void OnLevelPhaseEntered(LevelPhase phase)
	{
		abilityCostsRefunded.Clear();
	}

	private void OnAbilityUsed(Ability ability)
	{
		if(abilityCostsRefunded.Contains(ability))
			return;
		
		abilityCostsRefunded.Add(ability);
		// The refund comes after the use, by adding the cost back to the player's resource.
		runManager.PlayerInstance.GainResource(ability.EffectiveCost);
		ProcTalent();
	}
}
