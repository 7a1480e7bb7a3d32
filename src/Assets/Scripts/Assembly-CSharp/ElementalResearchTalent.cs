/*
 * Listens for every talent proc and, when the procced talent is Rare, summons a random Elemental
 * Sprite with a 50% chance under a one-second internal cooldown. OnTalentProcced checks rarity,
 * then the cooldown, then the roll. ProcTalent performs the summon and records the time in
 * mostRecentProc.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ElementalResearchTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Elemental Research";
		}
	}

	public override string Description
	{
		get
		{
			return "Whenever you activate a Rare Talent you have a " + 50f.ToString() + "% chance to create an Elemental Sprite in a random lane (" + 1f.ToString() + " second cooldown)";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 50f, 1f);
	}

	public override void Equip()
	{
		this.talentManager.OnTalentProcced.AddListener(new UnityAction<Talent>(this.OnTalentProcced));
	}

	private void OnTalentProcced(Talent talent)
	{
		if (talent.Rarity != TalentRarity.Rare)
		{
			return;
		}
		// Example: a summon at time 10.0 blocks until 11.0, so a Rare proc at 10.6 gives 0.6 < 1
		// and returns.
		if (Time.time - this.mostRecentProc < 1f)
		{
			return;
		}
		if (UnityEngine.Random.value > 0.5f)
		{
			return;
		}
		this.ProcTalent();
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		WizardClass.SummonRandomElementalSpriteInRandomDirection();
		// Set only after a real summon, so failed rolls do not restart the cooldown.
		this.mostRecentProc = Time.time;
	}

	private const float PROC_CHANCE = 0.5f;

	private const float INTERNAL_COOLDOWN = 1f;

	/// <summary>
	/// Starting at -1 lets the first Rare proc pass the cooldown check as soon as Time.time is 0 or
	/// more.
	/// </summary>
	private float mostRecentProc = -1f;
}
