/*
 * Applies a one-time change to a single ability on equip. Equip finds the ability in the
 * lowest-indexed of slots 0 to 3 that holds one, lowers its AbilitySpecificChargesAddition by
 * MAX_CHARGES_TO_REMOVE and then resets its charges.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ArcReactorTalent : Talent
{
    private const int MAX_CHARGES_TO_REMOVE = 9999;

    public override string ReferenceName
    {
        get { return "Arc Reactor"; }
    }

    public override string Description
    {
        get { return "The ability in your first slot gains unlimited charges"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override string Enhancement
    {
        // firstAbility is assigned only in Equip, so this text needs Equip to have run first.
        get { return string.Format(base.Enhancement, firstAbility.DisplayName); }
    }

    private Ability firstAbility;

    public override void Equip()
    {
        for (int i = 0; i < 4; i++)
        {
            // The loop breaks at the first non-null slot, so firstAbility ends up as that slot's
            // ability.
            firstAbility = runManager.CharacterSheet.GetAbilityForSlotIndex(i);
            if (firstAbility != null)
            {
                break;
            }
        }

        firstAbility.AbilitySpecificChargesAddition -= MAX_CHARGES_TO_REMOVE;
        firstAbility.ResetCharges();
    }
}
