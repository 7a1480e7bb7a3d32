/*
 * When applied, doubles the run's DamageUpTalent pool size, for example from 4 to 8.
 */
using UnityEngine;

public class LegendaryArcherRelic : LegendaryRelic
{
    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterClass.GetOrCreateRunData().PoolSizeByCommonTypes[typeof(DamageUpTalent)] *= 2;
    }
}
