/*
 * Applied once on equip: shortens the time between attacks by 30% of its current value and sets
 * the sheet's absolute minimum time between attacks to NEW_ABSOLUTE_MINIMUM_ATTACK_SPEED.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class VortechTimecrackerTalent : Talent
{
    private const float ATTACK_SPEED_INCREASE = 0.3f;
    private const float NEW_ABSOLUTE_MINIMUM_ATTACK_SPEED = 0.01f;

    public override string ReferenceName
    {
        get { return "Vortech Timecracker"; }
    }

    public override string Description
    {
        get { return "You gain " + 100f * ATTACK_SPEED_INCREASE + "% Attack Speed and the minimum Time Between Attacks is reduced to 0.01 seconds"; }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * ATTACK_SPEED_INCREASE);
    }

    public override string Enhancement
    {
        // Formats the 0.01-second floor into the base enhancement text.
        get { return string.Format(base.Enhancement, NEW_ABSOLUTE_MINIMUM_ATTACK_SPEED); }
    }

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(FasterThanLightChallenge);

    public override void Equip()
    {
        // This removes 30% of the current value, so 0.5 seconds becomes 0.35.
        runManager.CharacterSheet.TimeBetweenAttacks -= (runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE);
        // The floor is replaced outright rather than lowered by an amount.
        runManager.CharacterSheet.AbsoluteMinimumTimeBetweenAttacks = NEW_ABSOLUTE_MINIMUM_ATTACK_SPEED;
    }
}
