/*
 * Shortens the time between attacks for each proccing elite kill until the night ends, tracking
 * the total removed so OnNightComplete can add it back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class VeteranTalent : OnEliteKilledTalent
{
    private const float ATTACK_SPEED_RATIO = 0.02f;

    private float timeBetweenAttacksRemoved;

    public override string ReferenceName
    {
        get { return "Veteran"; }
    }

    public override string Description
    {
        get { return "Killing an Elite enemy increases your Attack Speed by " + (100f * ATTACK_SPEED_RATIO).ToString() + "% until the end of the Night"; }
    }

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatSkelebobChallenge);
    public override TalentRarity Rarity => TalentRarity.Legendary;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * ATTACK_SPEED_RATIO);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // Each cut takes 2% of the current value, so cuts compound: 1.0 becomes 0.98, then 0.9604,
        // with 0.0396 recorded.
        float value_to_remove = (runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_RATIO);
        runManager.CharacterSheet.TimeBetweenAttacks -= value_to_remove;
        timeBetweenAttacksRemoved += value_to_remove;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Exactly the recorded total is added back, then cleared for the next night.
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
        timeBetweenAttacksRemoved = 0f;
    }
}
