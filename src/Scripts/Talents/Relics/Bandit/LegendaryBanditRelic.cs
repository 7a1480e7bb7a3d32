/*
 * Adds a LooseChangeTalent entry of size 2 to the run's common pool. This happens at once if the
 * class is already set, otherwise when OnClassSet fires.
 */
using UnityEngine;

public class LegendaryBanditRelic : LegendaryRelic
{
    protected override void Apply()
    {
        base.Apply();
        if (runManager.ClassIsSet)
        {
            OnClassSet();
            return;
        }
        runManager.OnClassSet.AddListener(OnClassSet);
    }

    private void OnClassSet()
    {
        runManager.CharacterClass.GetOrCreateRunData().PoolSizeByCommonTypes.Add(typeof(LooseChangeTalent), 2);
    }
}
