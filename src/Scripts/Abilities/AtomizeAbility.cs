/*
 * Temporarily grows the player's orb count and orb damage when cast. Each cast asks the character
 * sheet for one more orb and keeps a running count of how many it actually got, so the
 * night-complete handler can take back exactly that many. The damage bonus is a single timed buff.
 * A cast while it runs only restarts its timer, and the bonus is removed when the timer ends or
 * when the night completes, whichever comes first. Purchased special-orb talents are cached and
 * refreshed on every talent purchase, so a cast can pick one at random to enhance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AtomizeAbility : Ability
{
    public override string ReferenceName { get { return "Atomize"; } }

    public override string Description { get { return "Duplicate an Orb until the end of the Night. " +
        "Your Orb Damage is increased by " + ORB_DAMAGE_TO_ADD + " for the next " + DURATION + " seconds. \n\n" + StringUtility.FormatTextToCalculation("Atomize will always try to duplicate Special Orbs", false, true) ; } }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ORB_DAMAGE_TO_ADD, DURATION);

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> gameplayElements = new System.Collections.Generic.List<GameplayElement>();
        gameplayElements.Add(new OrbsGameplayElement());
        return gameplayElements;
    }

    public override int BaseCost { get { return 10; } }
    public override float BaseCooldown { get { return 15; } }

    const int ORB_DAMAGE_TO_ADD = 3;
    const int ORBS_TO_ADD = 1;
    const float DURATION = 5;

    int orbDamageAdded;
    int orbsAdded;
    TalentManager talentManager;

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();

        talentManager = Manager.Get<TalentManager>();
        // Filled once here and again on every later purchase, so Cast reads a current list without
        // querying the talent manager itself.
        RefreshSpecialOrbTalents();
        talentManager.OnTalentPurchased.AddListener((Talent talent) =>
        {
            RefreshSpecialOrbTalents();
        });
    }

    private void RefreshSpecialOrbTalents()
    {
        specialOrbTalents = talentManager.PurchasedTalents.Where((t) => t is SpecialOrbTalent).Select((t) => t as SpecialOrbTalent).ToList();
    }

    List<SpecialOrbTalent> specialOrbTalents = new List<SpecialOrbTalent>();
    TimedEvent damageBuffTimedEvent;

    protected override void Cast()
    {
        // Subscribes the night-end cleanup while no orbs from this ability are outstanding.
        // orbsAdded then grows as casts add orbs.
        if (orbsAdded <= 0)
            levelManager.OnNightComplete.AddListener(OnDayComplete);

        // The return value is what gets recorded, not ORBS_TO_ADD, because the sheet may add fewer
        // orbs than asked. A return of 0 is handled below.
        int extraOrbsAdded = runManager.CharacterSheet.AddOrbitals(ORBS_TO_ADD);

        orbsAdded += extraOrbsAdded;

        if (specialOrbTalents.Count > 0)
        {
            // Picks one purchased special-orb talent uniformly at random and raises its count of
            // orbs to enhance this night. When no orb was added, the player unit is flagged for
            // orbital recalibration instead.
            specialOrbTalents[UnityEngine.Random.Range(0, specialOrbTalents.Count)].AdditionalOrbsToEnhanceThisNight++;
            if (extraOrbsAdded == 0)
                playerUnit.OrbitalRecalibrationRequested = true;
        }

        // Non-null only while the 5-second buff is live. Recasting then just restarts the timer,
        // so OrbitalDamage is raised by 3 only once per buff rather than stacking.
        if (damageBuffTimedEvent != null)
        {
            damageBuffTimedEvent.ResetDuration(DURATION);
        }
        else
        {
            runManager.CharacterSheet.OrbitalDamage += ORB_DAMAGE_TO_ADD;
            orbDamageAdded += ORB_DAMAGE_TO_ADD;

            damageBuffTimedEvent = gameEventsManager.AddTimedEvent(DURATION);
            damageBuffTimedEvent.OnTimedEventEnded.AddListener((timed_event) =>
            {
                RemoveDamageBuff();
            });
        }
    }

    /// <summary>
    /// Wired to the night-complete event. It removes exactly the orbs this ability added that
    /// night, drops any damage buff early, and unsubscribes itself.
    /// </summary>
    private void OnDayComplete()
    {
        runManager.CharacterSheet.AddOrbitals(-orbsAdded);
        orbsAdded = 0;

        RemoveDamageBuff();
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }

    /// <summary>
    /// Subtracts the recorded amount rather than the constant, so it undoes only what was applied.
    /// Clearing damageBuffTimedEvent lets the next cast start a fresh buff. Both the timer end and
    /// the night end call this; after the first call orbDamageAdded is 0, so a second call changes
    /// no stat.
    /// </summary>
    private void RemoveDamageBuff()
    {
        runManager.CharacterSheet.OrbitalDamage -= orbDamageAdded;
        orbDamageAdded = 0;
        damageBuffTimedEvent = null;
    }
}
