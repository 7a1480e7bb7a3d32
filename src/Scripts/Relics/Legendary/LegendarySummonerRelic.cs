/*
 * When applied, adds SummonSpeedUpTalent with a pool size of 1 to the class run data's
 * PoolSizeByCommonTypes.
 */
using UnityEngine.Events;

public class LegendarySummonerRelic : LegendaryRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterClass.GetOrCreateRunData().PoolSizeByCommonTypes.Add(typeof(SummonSpeedUpTalent), 1);
    }
}
