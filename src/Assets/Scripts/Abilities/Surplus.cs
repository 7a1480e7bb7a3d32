/*
 * Fires the player's basic attack in four directions, one after another, with a growing delay
 * between them. During each of those attacks, ShotsPerBasicAttack is temporarily set to the number
 * of unique talents bought from shops, capped at 10, and then restored to its previous value.
 * talentManager is assigned in InitialiseForMission and is read by attacksToFire.
 */
using UnityEngine;
using static InputManager;

#region

#endregion

public class SurplusAbility : Ability
{
    private TalentManager talentManager;

    #region Strings

    public override string ReferenceName => "Surplus";

    public override string Description
    {
        get
        {
            string text = "Fire a Bullet in every direction for every unique Talent you've purchased from a shop this run";

            // The current count is shown only when a run manager exists.
            if (runManager != null)
            {
                text += " (Currently: " + attacksToFire.ToString() + ")";
            }

            text += " (Up to a maximum of " + MAXIMUM_SURPLUS_ATTACKS.ToString() + ")";

            return text;
        }
    }

    protected override bool SuffixActive()
    {
        return true;
    }

    protected override string GetSuffix()
    {
        string suffix = "";

        if (runManager != null)
        {
            suffix += string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Surplus-DescriptionSuffix0"), attacksToFire);
        }

        suffix += string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Surplus-DescriptionSuffix1"), MAXIMUM_SURPLUS_ATTACKS);

        return suffix;
    }
    #endregion

    #region Enumerations

    protected override void InitialiseForMission()
    {
        base.InitialiseForMission();

        talentManager = Manager.Get<TalentManager>();
    }

    public override int BaseCost => 10;

    public override float BaseCooldown => 15f;
    
    /// <summary>
    /// Caps the count at 10: for example, 13 unique shop talents give 10, 3 give 3, and none give
    /// 0.
    /// </summary>
    private int attacksToFire => Mathf.Min(MAXIMUM_SURPLUS_ATTACKS, talentManager.UniqueShopTalents.Count);

    #endregion

    #region Surplus

    private const int MAXIMUM_SURPLUS_ATTACKS = 10;

    #endregion

    #region Fire

    protected override void Cast()
    {
        for (int i = 0; i < 4; i++)
        {
            // The delay grows by EXPANDING_CAST_PROBABILITY per step, so direction 0 fires
            // immediately and direction 3 fires last.
            TimedEvent timedEvent = gameEventsManager.AddTimedEvent(i * EXPANDING_CAST_PROBABILITY);

            Direction direction = (Direction) i;

            timedEvent.OnTimedEventEnded.AddListener(OnTimedEventEnded);
            // The direction travels with the event; the handler reads it back from index 0.
            timedEvent.AssociatedObjects.Add(direction);
        }
    }

    private void OnTimedEventEnded(TimedEvent timedEvent)
    {
        // Saves the character's own shot count, substitutes the Surplus count for this single
        // attack, and then restores it. Without the restore, every later basic attack would keep
        // the Surplus count.
        int original = runManager.CharacterSheet.ShotsPerBasicAttack;
        runManager.CharacterSheet.ShotsPerBasicAttack = attacksToFire;

        playerUnit.ExecuteAttack((Direction) timedEvent.AssociatedObjects[0]);

        runManager.CharacterSheet.ShotsPerBasicAttack = original;
    }

    #endregion
}
