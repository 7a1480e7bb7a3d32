/*
 * When applied, keeps the base common relic effects and sets OrbsAreCubes on the character sheet.
 */
using UnityEngine.Events;

public class CommonWizardRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.OrbsAreCubes = true;
    }
}
