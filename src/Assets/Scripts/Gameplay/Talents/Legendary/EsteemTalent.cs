/// <summary>
/// Legendary talent that gives the player instance 20 resource through GainResource each time Equip
/// runs.
/// </summary>
public class EsteemTalent : Talent {
    private const int TROPHIES_TO_GAIN = 20;

    public override string ReferenceName {
        get {
            return "Esteem";
        }
    }

    public override string Description {
        get {
            return "Gain " + TROPHIES_TO_GAIN + " Trophies";
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), TROPHIES_TO_GAIN);
    }

    public override void Equip() {
        // The literal 20 equals TROPHIES_TO_GAIN, which the description texts show, so the two
        // change together.
        runManager.PlayerInstance.GainResource(20);
    }
}
