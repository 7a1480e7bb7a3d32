/*
 * When the buff triggers at maximum rage, grows CharacterSize by an amount tied to maximum rage,
 * and shrinks it back when the night completes. Clearing buffApplied at that point lets the buff
 * trigger again on a later night.
 */
using UnityEngine;

public class BloodlustTalent : OnMaximumRageReachedTalent
{
    public const float SIZE_INCREASE_RATIO = 0.04f;
    public const int RAGE_REQUIREMENT = 10;

    float sizeAdded = 0;

    public override string ReferenceName => "Bloodlust";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string Description => "Once per Night, if you reach Maximum Rage your Size (and Range) is increased by " + (100 * sizeAndAttackSpeedToAdd) + "% " + StringUtility.FormatTextToCalculation((100 * SIZE_INCREASE_RATIO) + "% for every " + RAGE_REQUIREMENT + " Rage") + " until the end of the Night";

    /// <summary>
    /// Maximum rage 50 gives 50 / 10 * 0.04 = 0.2, shown as 20%. The 0.08 fallback is used when
    /// there is no run manager.
    /// </summary>
    float sizeAndAttackSpeedToAdd => runManager == null ? 0.08f : runManager.PlayerInstance.MaxResourcePoints / RAGE_REQUIREMENT * SIZE_INCREASE_RATIO;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100 * sizeAndAttackSpeedToAdd, 100 * SIZE_INCREASE_RATIO, RAGE_REQUIREMENT);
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

        runManager.CharacterSheet.CharacterSize -= sizeAdded;
        sizeAdded = 0;
        buffApplied = false;
    }

    protected override void AddBuff()
    {
        if (buffApplied == true)
            return;

        base.AddBuff();

        // sizeAdded is zero here because RemoveBuff resets it, so the size grows by exactly the
        // current amount.
        sizeAdded += sizeAndAttackSpeedToAdd;
        runManager.CharacterSheet.CharacterSize += sizeAdded;
    }
}
