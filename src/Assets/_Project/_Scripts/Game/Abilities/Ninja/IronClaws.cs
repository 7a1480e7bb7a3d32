/*
 * Fires a burst of basic attacks and raises critical strike chance until the night ends. OnUsed
 * shifts ShotsPerBasicAttack to the scaled attack count, executes one basic attack, and shifts it
 * back by the same amount. It then adds a scaled crit bonus, capped so the total stays at or below
 * 1, or 1000 with Edge of Infinity. The bonus is added up in criticalStrikeAdded, and
 * OnNightComplete subtracts that total and unsubscribes.
 */
using UnityEngine;
using UnityEngine.Events;

public class IronClawsAbility : DirectionalAbility
{
    private const int BASE_BASIC_ATTACKS_TO_FIRE = 4;
    private const float BASE_CRITICAL_STRIKE_CHANCE_TO_ADD = 0.05f;

    /// <summary>
    /// Total crit chance added this night. A zero value is what makes OnUsed subscribe to
    /// OnNightComplete.
    /// </summary>
    private float criticalStrikeAdded;

    public override string ReferenceName
    {
        get
        {
            return "Scatterpult";
        }
    }

    public override string Description
    {
        get
        {
            return "Fire " + this.basicAttacksToFire + " Basic Attacks" + " and increase your Critical Strike Chance by " + Mathf.RoundToInt(100f * this.criticalStrikeChanceToAdd) + "% until the end of the Night";
        }
    }

    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            return 8f;
        }
    }

    public override bool HasMomentum
    {
        get
        {
            return true;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.basicAttacksToFire, Mathf.RoundToInt(100f * this.criticalStrikeChanceToAdd));
    }

    int basicAttacksToFire
    {
        get
        {
            int ret = BASE_BASIC_ATTACKS_TO_FIRE;
            if (this.runManager != null)
            {
                ret = Mathf.RoundToInt(ret * this.runManager.CharacterSheet.AbilityPowerMultiplier);
            }
            // Clamped to the range 4 to 10. A multiplier of 1.5 gives 6, a multiplier of 3 gives
            // 12, which clamps to 10, and a multiplier below 1 still gives 4.
            ret = Mathf.Clamp(ret, BASE_BASIC_ATTACKS_TO_FIRE, 10);
            return ret;
        }
    }

    float criticalStrikeChanceToAdd
    {
        get
        {
            float ret = BASE_CRITICAL_STRIKE_CHANCE_TO_ADD;

            // Can be null in documentation snapshot maker
            if (this.runManager != null)
            {
                // If we do not have Edge of Infinity, use the effective Critical Strike Chance instead of the real one
                float criticalStrikeMultiplier = 1f;
                if (this.runManager.CharacterSheet.HasEdgeOfInfinity)
                {
                    criticalStrikeMultiplier = 1000f;
                }
        
                // target is the room left below the cap. With crit at 0.97 and no Edge of Infinity
                // it is 0.03, so a 0.05 bonus shrinks to 0.03. Crit already at or above the cap
                // gives 0.
                var target = criticalStrikeMultiplier - Mathf.Min(criticalStrikeMultiplier, this.runManager.CharacterSheet.CriticalStrikeChance);
                ret = Mathf.Clamp(ret * this.runManager.CharacterSheet.AbilityPowerMultiplier, 0f, target);
            }

            return ret;
        }
    }

    protected override void OnUsed(Direction direction)
    {
        // buffAmount is a difference, not a count. Adding it and later subtracting it restores the
        // original value. If the sheet already has more shots than basicAttacksToFire, the
        // difference is negative and this attack fires fewer shots.
        int buffAmount = this.basicAttacksToFire - this.runManager.CharacterSheet.ShotsPerBasicAttack;
        this.runManager.CharacterSheet.ShotsPerBasicAttack += buffAmount;

        // This call needs to be hard-coded as we cannot trust the Layered version to ignore cost, charges and cooldown
        this.playerUnit.ExecuteAttack(direction, from_talent: false, from_ability: true);

        // The restore comes right after the attack, so the changed shot count affects only this
        // one execution.
        this.runManager.CharacterSheet.ShotsPerBasicAttack -= buffAmount;

        // Subscribes only while no bonus is recorded, so a single OnNightComplete removes the
        // whole night's total.
        if(this.criticalStrikeAdded == 0f)
        {
            this.levelManager.OnNightComplete.AddListener(OnNightComplete);
        }
        
        // This call needs to be hard-coded as the charge manager may not have been installed, e.g. for Documentation Inspector
        var criticalStrikeChanceToAdd = this.criticalStrikeChanceToAdd;
        // The same local value goes to both the sheet and criticalStrikeAdded. The property
        // depends on the current crit chance, so reading it again after this line would give a
        // different amount, and OnNightComplete would then remove the wrong total.
        this.runManager.CharacterSheet.CriticalStrikeChance += criticalStrikeChanceToAdd;
        this.criticalStrikeAdded += criticalStrikeChanceToAdd;
    }

    void OnNightComplete()
    {
        // Removes the whole accumulated bonus in one step. It then resets the tracker and
        // unsubscribes, so the next night starts fresh.
        this.runManager.CharacterSheet.CriticalStrikeChance -= this.criticalStrikeAdded;
        this.criticalStrikeAdded = 0f;
        this.levelManager.OnNightComplete.RemoveListener(OnNightComplete);
    }
}
