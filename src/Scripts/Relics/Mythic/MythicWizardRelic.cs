/*
 * When applied, keeps the base mythic relic effects and sets PortalsCanAppearLower on the
 * character sheet.
 */
using UnityEngine.Events;

public class MythicWizardRelic : MythicRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.PortalsCanAppearLower = true;
    }
}
