/*
 * When applied, keeps the base common relic effects and sets TurnRedOnFullRage on the character
 * sheet.
 */
using UnityEngine;
using UnityEngine.Events;

public class CommonWarriorRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.TurnRedOnFullRage = true;
    }
}
