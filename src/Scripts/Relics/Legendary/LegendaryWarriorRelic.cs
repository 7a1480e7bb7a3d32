/*
 * When applied, raises both the ability and the epic talent probability modifiers by 0.25, shown
 * as 25 in the description, and sets MinimumHeightForEpicTalentOverride to 885.
 */
using UnityEngine.Events;

public class LegendaryWarriorRelic : LegendaryRelic
{
    private const float EPIC_AND_ABILITY_CHANCE_INCREASE = 0.25f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, EPIC_AND_ABILITY_CHANCE_INCREASE * 100f);

    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.AbilityTalentProbabilityModifier += EPIC_AND_ABILITY_CHANCE_INCREASE;
        runManager.CharacterSheet.EpicTalentProbabilityModifier += EPIC_AND_ABILITY_CHANCE_INCREASE;

        runManager.CharacterSheet.MinimumHeightForEpicTalentOverride = 885f;
    }
}
