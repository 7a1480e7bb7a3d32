/*
 * When applied, also switches on random colours for basic attacks.
 */
using UnityEngine;

public class CommonAlchemistRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.BasicAttacksAreRandomColours = true;
    }
}
