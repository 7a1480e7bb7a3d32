/*
 * When applied, sets character size and its minimum to 0.75 and bullet size to 0.4, overwriting
 * the earlier values.
 */
using UnityEngine;

public class CommonArcherRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.MinimumCharacterSize = 0.75f;
        runManager.CharacterSheet.CharacterSize = 0.75f;
        runManager.CharacterSheet.BulletSize = 0.4f;
    }
}
