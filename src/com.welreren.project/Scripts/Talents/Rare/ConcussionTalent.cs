/*
 * On equip, raises the character sheet's Confused duration bonus by half a second and its Confused
 * slow by 0.1. The description names the single Confused effect in the display list.
 */
using System.Collections.Generic;

public class ConcussionTalent : Talent
{
	private const float CONFUSED_ADDITIONAL_DURATION = 0.5f;
	private const float CONFUSED_SLOW_INCREASE = 0.1f;
	public override string ReferenceName => "Concussion";
	public override string Description => StatusEffectsToDisplay()[0].Name + " lasts " + CONFUSED_ADDITIONAL_DURATION + " seconds longer and enemies are slowed by an additional " + CONFUSED_SLOW_INCREASE * 100f + "% while affected";
	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override List<StatusEffect> GetStatusEffectsToDisplay()
	{
		List<StatusEffect> statusEffects = new List<StatusEffect>();
		statusEffects.Add(new ConfusedStatusEffect());
		return statusEffects;
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, CONFUSED_ADDITIONAL_DURATION, CONFUSED_SLOW_INCREASE * 100f);
	}

	public override void Equip()
	{
		// Both changes are additive, so a second application would give +1s and +0.2.
		runManager.CharacterSheet.ConfusedIncreasedDuration += CONFUSED_ADDITIONAL_DURATION;
		runManager.CharacterSheet.ConfusedSlowAmount += CONFUSED_SLOW_INCREASE;
	}
}
