/// <summary>
/// Legendary talent built on OnEliteKilledTalent that adds 0.02 RawLuck on each ProcTalent call and
/// removes the whole accumulated gain when the Night completes.
/// </summary>
public class TycoonTalent : OnEliteKilledTalent {
    private const float LUCK_GAIN = 0.02f;
    private float luckAdded = 0f;
    public override string ReferenceName {
        get {
            return "Tycoon";
        }
    }

    public override string Description {
        get {
            return "Killing an Elite enemy increases your Luck by " + (LUCK_GAIN * 100f) + "% until the end of the Night";
        }
    }

    public override System.Type ChallengeCompleteUnlockRequirement {
        get {
            return typeof(ThreatTronkChallenge);
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), LUCK_GAIN * 100f);
    }

    public override void ProcTalent() {
        base.ProcTalent();
        // Gains are linear, unlike Prodigy's compounding cut: three procs add 0.06, and luckAdded
        // holds 0.06 for OnNightComplete to subtract.
        runManager.CharacterSheet.RawLuck = runManager.CharacterSheet.RawLuck + LUCK_GAIN;
        this.luckAdded = this.luckAdded + LUCK_GAIN;
    }

    protected override void OnNightComplete() {
        base.OnNightComplete();
        // Subtracting the tracked total, rather than resetting RawLuck, means luck changes from
        // other sources survive the end of the Night.
        runManager.CharacterSheet.RawLuck = runManager.CharacterSheet.RawLuck - this.luckAdded;
        this.luckAdded = 0f;
    }
}
