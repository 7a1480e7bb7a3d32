/*
 * Raises ability power for each proccing elite kill until the night ends. ProcTalent adds
 * ABILITY_POWER_GAIN to the multiplier and records it in experienceGainAdded. OnNightComplete,
 * wired up by the base class, takes the recorded total back off and clears it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MaestroTalent : OnEliteKilledTalent
{
    private const float ABILITY_POWER_GAIN = 0.1f; // <- EDITABLE

    public override string ReferenceName
    {
        get { return "Maestro"; }
    }

    public override string Description
    {
        get { return "Killing an Elite enemy increases your Ability Power by " + (100f * ABILITY_POWER_GAIN).ToString() + "% until the end of the Night"; }
    }

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatOmegooChallenge);
    public override TalentRarity Rarity => TalentRarity.Legendary;

    /// <summary>
    /// This is the running total that ProcTalent added this night; three procs leave it at 0.3.
    /// </summary>
    private float experienceGainAdded;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * ABILITY_POWER_GAIN);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_GAIN;
        experienceGainAdded += ABILITY_POWER_GAIN;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Only what this talent added is removed, so other changes made to the multiplier during
        // the night stay.
        runManager.CharacterSheet.AbilityPowerMultiplier -= experienceGainAdded;
        experienceGainAdded = 0f;
    }
}
