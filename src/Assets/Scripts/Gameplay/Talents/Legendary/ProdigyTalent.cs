/// <summary>
/// Legendary talent built on OnEliteKilledTalent that, on each ProcTalent call, cuts ReloadTime by
/// 3% of its current value. When the Night completes, it adds back the total it removed.
/// </summary>
public class ProdigyTalent : OnEliteKilledTalent {
    private const float RELOAD_SPEED_GAIN = 0.03f;
    private float reloadSpeedRemoved;
    public override string ReferenceName {
        get {
            return "Prodigy";
        }
    }

    public override string Description {
        get {
            return "Killing an Elite enemy increases your Reload Speed by " + (RELOAD_SPEED_GAIN * 100f) + "% until the end of the Night";
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    public override System.Type ChallengeCompleteUnlockRequirement {
        get {
            return typeof(ThreatTreedleTwinsChallenge);
        }
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), RELOAD_SPEED_GAIN * 100f);
    }

    public override void ProcTalent() {
        base.ProcTalent();
        // The cuts compound. From a ReloadTime of 2.0, the first proc removes 0.06 (leaving 1.94)
        // and the second removes 0.0582 (leaving 1.8818). reloadSpeedRemoved then holds 0.1182,
        // which OnNightComplete adds back before resetting to zero.
        float reloadTimeReduction = runManager.CharacterSheet.ReloadTime * RELOAD_SPEED_GAIN;
        runManager.CharacterSheet.ReloadTime -= reloadTimeReduction;
        this.reloadSpeedRemoved += reloadTimeReduction;
    }

    protected override void OnNightComplete() {
        base.OnNightComplete();
        runManager.CharacterSheet.ReloadTime += this.reloadSpeedRemoved;
        this.reloadSpeedRemoved = 0f;
    }
}
