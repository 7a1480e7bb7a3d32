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
			HerbType secondIngredient = ability.SecondIngredient;
			HerbType thirdIngredient = ability.ThirdIngredient;
			HerbType fourthIngredient = ability.FourthIngredient;
			HerbType randomHerbType = Herbs.GetRandomHerbType(new List<HerbType>
			{
				secondIngredient
			});
			HerbType randomHerbType2 = Herbs.GetRandomHerbType(new List<HerbType>
			{
				thirdIngredient
			});
			HerbType randomHerbType3 = Herbs.GetRandomHerbType(new List<HerbType>
			{
				fourthIngredient
			});
			Ability ability2 = (Ability)Activator.CreateInstance(ability.GetType());
			ability2.SecondIngredient = randomHerbType;
			ability2.ThirdIngredient = randomHerbType2;
			ability2.FourthIngredient = randomHerbType3;
			ability2.Activate(true, false, false);
			this.ProcTalent();
		});
	}

	private const float CAST_DELAY = 0.5f;
}
