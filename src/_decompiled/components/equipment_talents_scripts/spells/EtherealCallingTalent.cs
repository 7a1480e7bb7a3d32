/*
 * Summons one random elemental sprite in a random direction each time ProcTalent runs, with a 0.5
 * second internal cooldown measured against Time.time. The descriptions read the first gameplay
 * element, which is the single ElementalSpriteGameplayElement listed by
 * GetGameplayElementsToDisplay.
 */
using System.Collections.Generic;
using UnityEngine;

public class EtherealCallingTalent : OnAbilityUseTalent
{
	private const int SPRITES_TO_CREATE = 1;

	private const float INTERNAL_COOLDOWN = 0.5f;

	private float lastProcTime;

	public override string ReferenceName => "Ethereal Calling";

	public override string Description => "Whenever you use an Ability you create a " + GameplayElementsToDisplay()[0].Name + " in a random lane";

	public override string Enhancement => string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].Name);
	}

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> list = new List<GameplayElement>();
		list.Add(new ElementalSpriteGameplayElement());
		return list;
	}

	public override void ProcTalent()
	{
		// Example: after a proc at 10.0 s, a call at 10.3 s is dropped (0.3 < 0.5) and one at 10.5
		// s fires. lastProcTime starts at 0, so calls in the first 0.5 s of Time.time are dropped
		// too.
		if (!(Time.time - lastProcTime < 0.5f))
		{
			base.ProcTalent();
			for (int i = 0; i < 1; i++)
			{
				WizardClass.SummonRandomElementalSpriteInRandomDirection();
			}
			// Only successful procs update lastProcTime, so dropped calls do not extend the
			// cooldown.
			lastProcTime = Time.time;
		}
	}
}
