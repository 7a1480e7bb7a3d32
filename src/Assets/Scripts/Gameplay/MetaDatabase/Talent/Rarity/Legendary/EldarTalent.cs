/*
 * Stacks an experience bonus on each proc and strips all of it when the night completes.
 * ProcTalent adds EXPERIENCE_GAIN to the sheet's base experience ratio and records it in
 * experienceGainAdded. OnNightComplete subtracts the recorded total and resets it to zero.
 */
using UnityEngine;

public class EldarTalent : OnEliteKilledTalent
{
    private const float EXPERIENCE_GAIN = 0.02f;

    public override string ReferenceName => "Elder";
    public override string Description => "Killing an Elite enemy increases your Experience Gain by " + (EXPERIENCE_GAIN * 100f).ToString() + "% until the end of the Night";
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatSmushroomChallenge);
    public override TalentRarity Rarity => TalentRarity.Legendary;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EXPERIENCE_GAIN * 100f);
    }

    private float experienceGainAdded = 0f;

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.CharacterSheet.BaseExperienceBonusRatio += EXPERIENCE_GAIN;
        // Tracks the exact sum added, e.g. 0.06 after three procs, so the night-end removal undoes
        // only this talent's share.
        experienceGainAdded += EXPERIENCE_GAIN;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        runManager.CharacterSheet.BaseExperienceBonusRatio -= experienceGainAdded;
        experienceGainAdded = 0f;
    }
}
