/*
 * Takes the character's reload time away for a set number of reloads and then gives it back. Cast
 * stores the current ReloadTime in reloadTimeRemoved, sets it to zero, and subscribes to the
 * player's reload-complete event and the level's night-complete event. Each finished reload counts
 * remainingReloadToRemove down, and RemoveBuff adds the stored time back when the count reaches
 * zero or when the night ends with reloads still owed. Casting again while the buff is active only
 * resets the counter. Upgrade A adds one reload after the first use, and upgrade B shortens the
 * cooldown for each ability owned.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdrenalineAbility : Ability
{
    #region Constants

    // Constants
    private const float BASE_COOLDOWN = 25f;
    private const int BASE_RELOADS_TO_BOOST = 2;
    private const int JUNKIE_ADDITIONAL_RELOAD_AFTER_FIRST_USE = 1;
    private const float FATE_COOLDOWN_REDUCTION = 0.1f;

    #endregion

    /// <summary>
    /// Reload time taken off the character sheet by the active buff. It is above zero only while
    /// the buff holds, and RemoveBuff adds exactly this amount back.
    /// </summary>
    private float reloadTimeRemoved;
    /// <summary>
    /// Instant reloads still owed by the latest cast. OnReloadComplete counts it down.
    /// </summary>
    private int remainingReloadToRemove;

    #region Properties

    // Macros
    public override string ReferenceName
    {
        get
        {
            return "Adrenaline";
        }
    }

    public override string Description
    {
        get
        {
            string ret = "Your next " + this.reloadsToBoost.ToString() + " Reloads are instant";
            // The upgrade lines are added only while the game state is InGame. Outside it, only
            // the base sentence is returned.
            if (this.gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (this.runManager.CharacterSheet.HasAbilityUpgradeA)
                {
                    ret += "\n\n" + "<b>[" + this.UpgradeAName + "]</b> boost additional reload after first use";
                }

                if (this.runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    // FATE_COOLDOWN_REDUCTION * 100f prints as 10 in this text.
                    ret += "\n\n" + "<b>[" + this.UpgradeBName + "]</b> cooldown is reduced by " + FATE_COOLDOWN_REDUCTION * 100f + "% per Ability";
                }
            }

            return ret;
        }
    }

    protected override string GetUpgradeBShortDescription()
    {
        return string.Format(base.GetUpgradeBShortDescription(), 100 * FATE_COOLDOWN_REDUCTION);
    }

    public override int BaseCost
    {
        get
        {
            return 0;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.reloadsToBoost);
    }

    public override string UpgradeBDescription 
    {
        get
        {
            return string.Format(base.UpgradeBDescription, 100 * FATE_COOLDOWN_REDUCTION);
        }
    }

    private int reloadsToBoost
    {
        get
        {
            var ret = BASE_RELOADS_TO_BOOST;

            // Can be null in documentation snapshot maker
            if (this.runManager != null)
            {
                // The bonus reload applies only once the ability has been used this night, so the
                // first cast of a night still gets the base count.
                if (this.runManager.CharacterSheet.HasAbilityUpgradeA && this.UsesThisNight > 0)
                {
                    ret += JUNKIE_ADDITIONAL_RELOAD_AFTER_FIRST_USE;
                }

                // Worked example: base 2, plus 1 with upgrade A after a use, gives 3. An
                // AbilityPowerMultiplier of 1.2 makes that 3.6, which rounds to 4.
                ret = Mathf.RoundToInt(ret * this.runManager.CharacterSheet.AbilityPowerMultiplier);
            }

            return ret;
        }
    }

    public override float BaseCooldown
    {
        get
        {
            float ret = BASE_COOLDOWN;
            if (this.runManager != null)
            {
                if (this.runManager.CharacterSheet.HasAbilityUpgradeB)
                {
                    // Each owned ability takes off 10 percent. With 4 abilities the cooldown is 25
                    // * (1 - 0.4) = 15 seconds.
                    ret *= (1f - (FATE_COOLDOWN_REDUCTION * this.runManager.CharacterSheet.AbilityList.Count));
                }
            }
            return ret;
        }
    }

    public override bool HasMomentum
    {
        get
        {
            return true;
        }
    }

    #endregion

    private void OnReloadComplete()
    {
        this.remainingReloadToRemove--;

        // The buff stays on for later reloads until the counter reaches zero.
        if (this.remainingReloadToRemove > 0)
        {
            return;
        }

        RemoveBuff();
    }

    protected override void Cast()
    {
        // The counter is set before the early return. A recast during an active buff then
        // refreshes the count without storing the already-zeroed ReloadTime a second time.
        this.remainingReloadToRemove = this.reloadsToBoost;

        if (this.reloadTimeRemoved > 0f)
        {
            return;
        }

        this.reloadTimeRemoved = this.runManager.CharacterSheet.ReloadTime;
        this.runManager.CharacterSheet.ReloadTime = 0f;
        this.runManager.PlayerInstance.OnReloadComplete.AddListener(OnReloadComplete);
        // Removing the listener before adding it keeps a single night-complete subscription across
        // repeated casts.
        this.levelManager.OnNightComplete.RemoveListener(OnNightComplete);
        this.levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void RemoveBuff()
    {
        this.remainingReloadToRemove = 0;
        // Adding instead of assigning keeps any other change made to ReloadTime while the buff was
        // active.
        this.runManager.CharacterSheet.ReloadTime += this.reloadTimeRemoved;
        this.reloadTimeRemoved = 0f;
        this.runManager.PlayerInstance.OnReloadComplete.RemoveListener(OnReloadComplete);
    }

    private void OnNightComplete()
    {
        // A counter at zero means RemoveBuff has already run, so the end of the night only matters
        // while reloads are still owed.
        if (this.remainingReloadToRemove <= 0)
        {
            return;
        }

        RemoveBuff();
    }
}
