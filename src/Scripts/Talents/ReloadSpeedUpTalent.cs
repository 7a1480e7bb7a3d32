/*
 * Cuts reload time by a fraction of its current value: 5% normally, or 3% when the time between
 * attacks is at least the reload time, in which case the text also names attack speed. Afterwards
 * the time between attacks is pulled down so it never exceeds the new reload time.
 */
using UnityEngine;
using UnityEngine.Events;

public class ReloadSpeedUpTalent : Talent
{
    public const float RELOAD_TIME_REDUCTION = 0.05f;
    public const float ATTACK_SPEED_TIME_REDUCTION = 0.03f;
    float amountRemoved;

    public override TalentRarity Rarity => TalentRarity.Common;
    public override string ReferenceName => "Reload Speed Up";
    public override string Description => (runManager == null || runManager.CharacterSheet.TimeBetweenAttacks < runManager.CharacterSheet.ReloadTime)
        ? "Reload Speed is increased by " + (100.0f * ReloadTimeReduction).ToString() + "%"
        : "Reload Speed and Attack Speed are increased by " + (100.0f * ReloadTimeReduction).ToString() + "%";
    protected override string GetLocalizedDescription()
    {
        var localisation = base.GetLocalizedDescription();
        if (runManager != null && runManager.CharacterSheet.TimeBetweenAttacks >= runManager.CharacterSheet.ReloadTime)
        {
            localisation = Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-ReloadSpeedUp-DescriptionAttackSpeed");
        }
        return string.Format(localisation, (100.0f * ReloadTimeReduction).ToString());
    }

    /// <summary>
    /// Falls back to the 5% value when there is no run manager, matching the reload-only wording
    /// both descriptions use in that case.
    /// </summary>
    public virtual float ReloadTimeReduction
    {
        get
        {
            if (runManager == null)
            {
                return RELOAD_TIME_REDUCTION;
            }
            if (runManager.CharacterSheet.TimeBetweenAttacks >= runManager.CharacterSheet.ReloadTime)
            {
                return ATTACK_SPEED_TIME_REDUCTION;
            }
            return RELOAD_TIME_REDUCTION;
        }
    }

    public override void Equip()
    {
        // The reduction is read before ReloadTime changes because it compares against the old
        // value. Example: reload 1.0 with an attack gap of 1.0 gives 0.03, reload becomes 0.97,
        // and the gap is clamped to 0.97.
        amountRemoved = runManager.CharacterSheet.ReloadTime * ReloadTimeReduction;
        runManager.CharacterSheet.ReloadTime -= amountRemoved;
        if (runManager.CharacterSheet.TimeBetweenAttacks > runManager.CharacterSheet.ReloadTime)
        {
            runManager.CharacterSheet.TimeBetweenAttacks = runManager.CharacterSheet.ReloadTime;
        }
    }
    public override void Unequip()
    {
        runManager.CharacterSheet.ReloadTime += amountRemoved;
    }
}
