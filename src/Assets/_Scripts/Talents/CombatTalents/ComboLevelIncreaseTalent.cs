/*
 * Turns combo-level increases into talent procs, with a cap per night. Equip subscribes to combo,
 * phase and night events, then checks the current level at once. OnComboLevelIncreased decides
 * whether to call ProcTalent, which counts the proc and marks the talent as procced. The fields
 * procsInCurrentDay, currentlyProcced and hasAllPlannedProcced are shared by these handlers and
 * are cleared only in OnNightComplete. Subclasses override ProcTalent to apply their effect after
 * calling the base, and OnNightComplete to undo it.
 */
using UnityEngine;

public abstract class ComboLevelIncreaseTalent : Talent
{
    public virtual int ComboLevelForProc => 2;
    /// <summary>
    /// A negative value means no daily cap, so canProc stays true.
    /// </summary>
    public virtual int MaxProcsPerDay => -1;
    public virtual bool IsChainTalent => false;

    int procsInCurrentDay = 0;
    protected bool currentlyProcced = false;
    protected bool hasAllPlannedProcced = false;
    /// <summary>
    /// With MaxProcsPerDay 1, the first proc sets procsInCurrentDay to 1, and canProc stays false
    /// until OnNightComplete.
    /// </summary>
    protected bool canProc => MaxProcsPerDay < 0 || procsInCurrentDay < MaxProcsPerDay;
    public override bool HasEnhancement => base.HasEnhancement && canProc;

    protected string GetRequiredComboLevelName()
    {
        return PlayerClass.GetComboLevelNameForComboLevel(ComboLevelForProc);
    }

    public override void Equip()
    {
        runManager.OnComboLevelIncreased.AddListener(OnComboLevelIncreased);
        runManager.OnComboMeterResetOrReduced.AddListener(OnComboMeterReset);
        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);
        levelManager.OnNightComplete.AddListener(OnNightComplete);

        // For any inbetween 
        OnComboLevelIncreased(runManager.GetCurrentComboLevel());
    }

    public override void Unequip()
    {
        OnComboMeterReset();
        runManager.OnComboLevelIncreased.RemoveListener(OnComboLevelIncreased);
        runManager.OnComboMeterResetOrReduced.RemoveListener(OnComboMeterReset);
        levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }

    protected virtual void OnNightComplete()
    {
        procsInCurrentDay = 0;
        currentlyProcced = false;
        hasAllPlannedProcced = false;
    }

    protected virtual void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        // Re-checks the level when a night begins, so a combo already held at that point can proc.
        if (level_phase == LevelPhase.NightInProgress)
            OnComboLevelIncreased(runManager.GetCurrentComboLevel());
    }

    protected virtual void OnComboMeterReset() { }

    void OnComboLevelIncreased(int new_combo_level)
    {
        // Chain Talent and All Planned interaction
        if (IsChainTalent && !hasAllPlannedProcced 
            && runManager.CharacterSheet.HasAllPlanned
            && new_combo_level >= 3)
        {
            // The extra proc granted with HasAllPlanned at level 3 or higher runs the subclass
            // effect, then restores both counters. It therefore does not use up the night's normal
            // proc, and hasAllPlannedProcced limits it to once per night.
            var coppied_currently_procced = currentlyProcced;
            var coppied_procs_in_current_day = procsInCurrentDay;

            ProcTalent();

            currentlyProcced = coppied_currently_procced;
            procsInCurrentDay = coppied_procs_in_current_day;
            hasAllPlannedProcced = true;
        }

        if (!canProc)
            return;

        // E.g. Something that procs each combo point (-1 means every level)
        if (ComboLevelForProc < 0)
        {
            // Procs on every increase event while canProc holds, whatever currentlyProcced says.
            ProcTalent();
            return;
        }

        if (currentlyProcced == false && new_combo_level >= ComboLevelForProc)
            ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        procsInCurrentDay++;
        currentlyProcced = true;
    }

}
