/*
 * Learns a random ability on Equip when more can be gained. Once four abilities are known, the
 * first cast of each ability per night repeats itself after a short delay. bonusApplied is checked
 * on Equip and on each ability gained, and latches true the first time the count reaches four. The
 * per-night list of repeated abilities is cleared when a night completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FullHouseTalent : OnAbilityGainedTalent
{
	private const int ABILITY_REQUIREMENT = 4;

	private List<Ability> abilitiesDuplicated = new List<Ability>();

	private bool bonusApplied;

	public const float AVERAGE_CAST_DELAY = 0.5f;

	public const float CAST_DELAY_VARIANCE = 0.15f;

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string ReferenceName => "Full House";

	public override string Description
	{
		get
		{
			string text = "";
			if (runManager != null && runManager.CanGainMoreAbilities)
			{
				text += "Learn a random Ability. ";
			}
			return text + "If you've learnt 4 abilities the first time you cast each Ability each Night it is cast an additional time with no cost";
		}
	}

	protected override bool PrefixActive()
	{
		if (runManager != null)
		{
			return runManager.CanGainMoreAbilities;
		}
		return false;
	}

	public override bool HasEnhancement => runManager.CharacterSheet.AbilityList.Count >= 4;

	public override void Equip()
	{
		base.Equip();
		if (runManager.CanGainMoreAbilities)
		{
			LearnRandomAbility();
		}
		RefreshApplication();
		levelManager.OnNightComplete.AddListener(OnNightComplete);
		runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
	}

	private void LearnRandomAbility()
	{
		// The ability type comes from the character class, and the instance is built with that
		// type's parameterless constructor.
		Ability ability = (Ability)System.Activator.CreateInstance(runManager.CharacterClass.GetRandomAbilityType());
		runManager.AddAbility(ability, this);
	}

	protected override void OnAbilityGained(Ability ability)
	{
		RefreshApplication();
	}

	private void RefreshApplication()
	{
		if (!bonusApplied && runManager.CharacterSheet.AbilityList.Count >= 4)
		{
			// Set before ProcTalent and never reset, so the threshold proc fires only once.
			bonusApplied = true;
			ProcTalent();
		}
	}

	private void OnAbilityUsed(Ability ability)
	{
		if (bonusApplied && !abilitiesDuplicated.Contains(ability))
		{
			// The delay is 0.5 ± 0.15, so it falls between 0.35 and 0.65 seconds.
			float delay = 0.5f + Random.Range(-0.15f, 0.15f);
			qn.AddTimedEvent(delay).OnTimedEventEnded.AddListener(delegate
			{
				ability.Activate(true, false, false);
				ProcTalent();
			});
			// The ability is added now rather than when the timer ends. Another cast during the
			// delay, or the repeat itself if it raises OnAbilityUsed, is therefore not duplicated
			// again.
			abilitiesDuplicated.Add(ability);
		}
	}

	private void OnNightComplete()
	{
		if (bonusApplied)
		{
			abilitiesDuplicated.Clear();
		}
	}
}
