/*
 * When applied, adds 0.5 to the rare talent probability modifier; the description formats it as 50
 * (0.5 × 100).
 */
using UnityEngine.Events;

public class LegendaryWizardRelic : LegendaryRelic
{
    private const float RARE_CHANCE_INCREASE = 0.5f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, RARE_CHANCE_INCREASE * 100f);

    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.RareTalentProbabilityModifier += RARE_CHANCE_INCREASE;
    }
}
