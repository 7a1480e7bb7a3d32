/*
 * Sets the frostbite bonus slow from the player's maximum resource points at 5% per full 20
 * points. Equip computes it once and recomputes it whenever that maximum changes. The description
 * and suffix show the current value only when a run manager exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class WintersChillTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Winter's Chill";
		}
	}

	public override string Description
	{
		get
		{
			string description = this.StatusEffectsToDisplay()[0].Name + " slows by an additional " + 5f.ToString() + "% for every " + 20.ToString() + " Maximum Magic Points";
			if (this.runManager != null)
			{
				description = description + " (Currently: " + (100f * this.slowToApply).ToString() + "%)";
			}
			return description;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), this.StatusEffectsToDisplay()[0].Name, 5f, 20);
	}

	protected override bool SuffixActive()
	{
		return this.runManager != null;
	}

	protected override string GetSuffix()
	{
		return string.Format(base.GetSuffix(), 100f * this.slowToApply);
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
		List<StatusEffect> statusEffects = new List<StatusEffect>();
		statusEffects.Add(new FrostbiteStatusEffect());
		return statusEffects;
	}

	private float slowToApply
	{
		get
		{
			// Example: 47 maximum points give floor(2.35) = 2 stacks, a slow of 0.10 shown as 10%;
			// fewer than 20 points give 0.
			int slowStacks = Mathf.FloorToInt((float)this.playerUnit.MaxResourcePoints / 20f);
			return 0.05f * (float)slowStacks;
		}
	}

	public override void Equip()
	{
		this.Refresh();
		this.playerUnit.Resource.OnMaximumResourceChanged.AddListener(new UnityEngine.Events.UnityAction(this.Refresh));
	}

	private void Refresh()
	{
		// Assigned rather than added, so each refresh replaces the previous bonus.
		this.runManager.CharacterSheet.BonusFrostbiteSlow = this.slowToApply;
	}

	private const int MP_REQUIREMENT = 20;

	private const float BONUS_FROSTBITE_SLOW = 0.05f;
}
