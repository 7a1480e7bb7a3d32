/*
 * When maximum rage is reached, adds parry chance scaled by maximum rage until the night
 * completes. It then clears buffApplied, so a later night can trigger the buff again.
 */
using UnityEngine;

public class RuthlessnessTalent : OnMaximumRageReachedTalent
{
    public const float PARRY_INCREASE_RATIO = 0.02f;
    public const int RAGE_REQUIREMENT = 10;

    float parryAdded = 0;

    public override string ReferenceName => "Ruthlessness";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string Description => "Once per Night, if you reach Maximum Rage your Parry Chance is increased by " + (100 * parryToAdd) + "% " + StringUtility.FormatTextToCalculation((100 * PARRY_INCREASE_RATIO) + "% for every " + RAGE_REQUIREMENT + " Rage") + " until the end of the Night";

    /// <summary>
    /// Maximum rage 50 gives 50 / 10 * 0.02 = 0.1, shown as 10%. Without a run manager, the
    /// description uses 0.04.
    /// </summary>
    float parryToAdd => runManager == null ? 0.04f : runManager.PlayerInstance.MaxResourcePoints / RAGE_REQUIREMENT * PARRY_INCREASE_RATIO;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100 * parryToAdd, 100 * PARRY_INCREASE_RATIO, RAGE_REQUIREMENT);
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(RemoveBuff);
    }

    protected virtual void RemoveBuff()
    {
        if (buffApplied == false)
            return;

        runManager.CharacterSheet.RawParryChance -= parryAdded;
        parryAdded = 0;
        buffApplied = false;
    }

    protected override void AddBuff()
    {
        if (buffApplied == true)
            return;

        base.AddBuff();

        // parryAdded is zero here after RemoveBuff, so the added chance equals the current
        // parryToAdd, and RemoveBuff later subtracts that same amount.
        parryAdded += parryToAdd;
        runManager.CharacterSheet.RawParryChance += parryAdded;
    }
}
