/*
 * Base for Sacrifice talents that react to helpers dying from collisions. Equip subscribes to the
 * run's helper-death event. Each death passes a one-second internal cooldown, a random roll
 * against ProcChance and the subclass's ShouldProc check. The dying helper is then stored for
 * subclasses before ProcTalent runs.
 */
using UnityEngine;

public abstract class HelperDeathTalent : Talent
{
    public const string SACRIFICE_TALENT_TAG = "Sacrifice";

    public virtual float BaseProcChance
    {
        get
        {
            return .25f;
        }
    }

    public float ProcChance
    {
        get
        {
            if (runManager == null)
                return BaseProcChance;
            // The base chance plus the CharacterSheet bonus, e.g. 0.05 + 0.02 = 0.07. Without a
            // run manager it returns the base alone.
            return BaseProcChance + runManager.CharacterSheet.SacrificeTalentProcChanceIncrease;
        }
    }

    protected virtual float internalCooldown
    {
        get
        {
            return 1;
        }
    }

    public override System.Collections.Generic.List<string> BaseTags
    {
        get
        {
            // Appends the Sacrifice tag to whatever tags the base supplies.
            System.Collections.Generic.List<string> tags = base.BaseTags;
            tags.Add(SACRIFICE_TALENT_TAG);
            return tags;
        }
    }

    protected virtual bool ShouldProc(Helper helper)
    {
        return true;
    }

    protected Helper mostRecentlyProccingHelper;
    private float lastProcTime;

    public override void Equip()
    {
        runManager.OnHelperDeathFromCollision.AddListener(OnHelperDeathFromCollision);
    }

    public override void Unequip()
    {
        runManager.OnHelperDeathFromCollision.RemoveListener(OnHelperDeathFromCollision);
    }

    protected void OnHelperDeathFromCollision(Helper helper)
    {
        // lastProcTime starts at 0, so deaths before Time.time reaches the cooldown are also
        // ignored. Example: after a proc at 10.0, a death at 10.6 is skipped and one at 11.0 may
        // proc.
        if (Time.time - lastProcTime < internalCooldown)
            return;
        // ShouldProc is evaluated only after the roll succeeds.
        if (Random.value <= ProcChance && ShouldProc(helper))
        {
            mostRecentlyProccingHelper = helper;
            ProcTalent();
            if (runManager.CharacterSheet.HasTheAltar)
            {
                runManager.CharacterSheet.SacrificeTalentsProccedWithTheAltar++;
                // Any integer modulo 1 is 0, so each altar proc fires the event and a second
                // ProcTalent on the same helper.
                if (runManager.CharacterSheet.SacrificeTalentsProccedWithTheAltar % 1 == 0)
                {
                    runManager.CharacterSheet.OnTheAltarProcced.Invoke();
                    ProcTalent();
                }
            }
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Every proc, including the second altar proc, restarts the cooldown.
        lastProcTime = Time.time;
    }
}
