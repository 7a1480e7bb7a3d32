/*
 * Equip only sets HasDiscoInferno on the character sheet. The other members build text:
 * GetStatusEffectsToDisplay supplies a single burning effect, and the description, enhancement and
 * localized description fill each placeholder with the first display effect's name.
 */
using System.Collections.Generic;

public class DiscoInfernoTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Disco Inferno";
		}
	}

	public override string Description
	{
		get
		{
			// Every placeholder takes the same first display effect's name, so the list must hold
			// at least one entry.
			return this.StatusEffectsToDisplay()[0].Name + " explosion damage is increased by Ability Power. Enemies hit by a " + this.StatusEffectsToDisplay()[0].Name + " explosion also have " + this.StatusEffectsToDisplay()[0].Name + " applied to them";
		}
	}

	public override string Enhancement
	{
		get
		{
			return string.Format(base.Enhancement, this.StatusEffectsToDisplay()[0].Name, this.StatusEffectsToDisplay()[0].Name);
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
		return string.Format(base.GetLocalizedDescription(), this.StatusEffectsToDisplay()[0].Name, this.StatusEffectsToDisplay()[0].Name, this.StatusEffectsToDisplay()[0].Name);
	}

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
		// A new list and a new burning instance are built on each call.
		List<StatusEffect> list = new List<StatusEffect>();
		list.Add(new BurningStatusEffect());
		return list;
	}

	public override void Equip()
	{
		this.runManager.CharacterSheet.HasDiscoInferno = true;
	}
}
