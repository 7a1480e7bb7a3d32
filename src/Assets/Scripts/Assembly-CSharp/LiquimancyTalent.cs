/*
 * Half a second after an ability triggers this talent, activates a new instance of the same
 * ability type with its second, third and fourth ingredients rerolled. ProcTalent(Ability)
 * overrides the OnAbilityUseTalent hook. The delayed work runs in a timed-event callback, which
 * also calls the parameterless ProcTalent.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class LiquimancyTalent : OnAbilityUseTalent
{
	public override string ReferenceName
	{
		get
		{
			return "Liquimancy";
		}
	}

	public override string Description
	{
		get
		{
			return "Whenever you use a Potion Ability you use another random one with the same first ingredient";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Legendary;
		}
	}

	public override void ProcTalent(Ability ability)
	{
		qn.AddTimedEvent(0.5f).OnTimedEventEnded.AddListener(delegate(TimedEvent timed_event)
		{
			// The ingredients are read when the 0.5 s timer ends, not at the time of use, so any
			// change to the ability in between is picked up.
			HerbType secondIngredient = ability.SecondIngredient;
			HerbType thirdIngredient = ability.ThirdIngredient;
			HerbType fourthIngredient = ability.FourthIngredient;
			// Each reroll passes only the matching current ingredient to GetRandomHerbType.
			HerbType randomSecondIngredient = Herbs.GetRandomHerbType(new List<HerbType>
			{
				secondIngredient
			});
			HerbType randomThirdIngredient = Herbs.GetRandomHerbType(new List<HerbType>
			{
				thirdIngredient
			});
			HerbType randomFourthIngredient = Herbs.GetRandomHerbType(new List<HerbType>
			{
				fourthIngredient
			});
			// This needs a parameterless constructor on the ability type; FirstIngredient is never
			// assigned, so the copy keeps whatever that construction gives it.
			Ability extraAbility = (Ability)Activator.CreateInstance(ability.GetType());
			extraAbility.SecondIngredient = randomSecondIngredient;
			extraAbility.ThirdIngredient = randomThirdIngredient;
			extraAbility.FourthIngredient = randomFourthIngredient;
			extraAbility.Activate(true, false, false);
			this.ProcTalent();
		});
	}

	private const float CAST_DELAY = 0.5f;
}
