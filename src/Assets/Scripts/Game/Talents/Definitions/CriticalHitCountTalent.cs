using UnityEngine;

/// <summary>
/// Base for talents that proc each time the run's total Critical Strike count reaches a multiple of
/// the requirement.
/// </summary>
public abstract class CriticalHitCountTalent : Talent
{
    /// <summary>
    /// Prevents the talent from proccing more than once in this amount of time in seconds.
    /// </summary>
    public const float INTERNAL_COOLDOWN = 1f;
    /// <summary>
    /// The time at the last proc of this talent. Ensures that this talent only procs once per INTERNAL_COOLDOWN seconds.
    /// </summary>
    private float lastProcTime;
    
    /// <summary>
    /// How many enemies this talent must Critically Strike before proccing. Not affected by Critical Count Reduction.
    /// </summary>
    public abstract int BaseCriticalHitRequirement { get; }

    /// <summary>
    /// How many enemies this talent's effect will proc at. Affected by Critical Count Reduction.
    /// </summary>
    public int CriticalHitRequirement
    {
        get
        {
            // Without a run, the unscaled value is shown.
            if(this.runManager == null)
            {
                return this.BaseCriticalHitRequirement;
            }

            // Example: 8 at a ratio of 0.75 gives 6. RoundToInt sends halves to the even integer.
            // The result must stay at least 1, because the modulo below throws on zero.
            return Mathf.RoundToInt(this.BaseCriticalHitRequirement * this.runManager.CharacterSheet.CritCountTalentRequirementRatio);
        }
    }
    
    public override void Equip()
    {
        // Basic and Ability crits go through the same counter check.
        this.runManager.OnPlayerCrit.AddListener(this.OnPlayerCritFromAnySource);
        this.runManager.OnPlayerAbilityCrit.AddListener(this.OnPlayerCritFromAnySource);
    }

    private void OnPlayerCritFromAnySource()
    {
        if(this.runManager.CharacterSheet.CriticalHits % this.CriticalHitRequirement != 0) { return; }

        // A multiple reached inside the cooldown is dropped, not deferred.
        if(Time.time - this.lastProcTime < CriticalHitCountTalent.INTERNAL_COOLDOWN) { return; }

        this.ProcTalent();

        this.lastProcTime = Time.time;
    }
}
