/*
 * On each quest completion, gives the experience amount that ExperienceForNextLevelUp reports,
 * with the second argument set to true; the Enhancement text reuses the display description.
 */
using UnityEngine;

public class SpiritOfWisdomTalent : QuestCompletionTalent
{
	public override string ReferenceName => "Spirit of Wisdom";

	public override string Description => "Whenever you complete a Quest, you Level Up";

	public override string Enhancement => GetDisplayDescription();

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override void ProcTalent()
	{
        base.ProcTalent();
        this.runManager.GainExperience(this.runManager.ExperienceForNextLevelUp, true);
    }
}
