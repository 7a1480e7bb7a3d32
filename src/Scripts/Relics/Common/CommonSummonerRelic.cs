/*
 * When applied, keeps the base common relic effects and sets BasicAttacksAreGhostPuppies on the
 * character sheet.
 */
using UnityEngine.Events;

public class CommonSummonerRelic : CommonRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.BasicAttacksAreGhostPuppies = true;
    }
}
