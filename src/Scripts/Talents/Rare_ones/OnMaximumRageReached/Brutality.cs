/*
 * On reaching maximum Rage, it adds Critical Strike Chance scaled by the player's maximum
 * resource. The buff is removed when the night completes. The amount applied is stored at buff
 * time so that the removal matches it exactly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class BrutalityTalent : OnMaximumRageReachedTalent
{
    public const int RAGE_REQUIREMENT = 10;
    float CRIT_INCREASE_RATIO = 0.02f;
    private float critAdded = 0;

    public override string ReferenceName => "Brutality";

    public override TalentRarity Rarity => TalentRarity.Rare;

    /// <summary>
    /// Gives 2% for every 10 maximum resource points; for example, a maximum of 50 gives 5 × 0.02 =
    /// 0.1. Without a run manager, it assumes two steps, giving 0.04.
    /// </summary>
    float critToAdd => runManager != null ? (runManager.PlayerInstance.MaxResourcePoints / RAGE_REQUIREMENT) * CRIT_INCREASE_RATIO : 2f * CRIT_INCREASE_RATIO;

    public override string Description => $"Once per Night, if you reach Maximum Rage your Critical Strike Chance is increased by {100 * critToAdd}% " + StringUtility.FormatTextToCalculation($"{100f * CRIT_INCREASE_RATIO}% for every {RAGE_REQUIREMENT} Rage", true) + " until the end of the Night";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100 * critToAdd, 100 * CRIT_INCREASE_RATIO, RAGE_REQUIREMENT);
    }

    override public void Equip()
    {
        base.Equip();

        // RemoveBuff is tied to night completion, which ends the buff the base applies on maximum
        // Rage.
        levelManager.OnNightComplete.AddListener(RemoveBuff);
    }

    override protected void AddBuff()
    {
        base.AddBuff();

        // Stored so RemoveBuff subtracts what was actually added, even if maximum Rage changes
        // before the night ends.
        critAdded = critToAdd;
        runManager.CharacterSheet.CriticalStrikeChance += critAdded;
    }

    virtual protected void RemoveBuff()
    {
        // Returning early when no buff is active keeps a night without a proc from lowering crit
        // chance.
        if (!buffApplied)
        {
            return;
        }

        runManager.CharacterSheet.CriticalStrikeChance -= critAdded;
        critAdded = 0f;

        // Cleared so a second RemoveBuff in the same state subtracts nothing.
        buffApplied = false;
    }
}
