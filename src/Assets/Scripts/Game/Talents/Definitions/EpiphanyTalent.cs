/*
 * Once equipped, waits for the next OnNightComplete and then grants four level-ups in a row. The
 * listener removes itself after firing, so the talent triggers only once.
 */
using UnityEngine;

public class EpiphanyTalent : Talent
{
    private const int LEVELS_TO_GAIN = 4;

    public override string ReferenceName => "Epiphany";
    public override string Description => "At the end of the next Night you Level Up " + EpiphanyTalent.LEVELS_TO_GAIN.ToString() + " times";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), EpiphanyTalent.LEVELS_TO_GAIN);

    public override void Equip()
    {
        this.levelManager.OnNightComplete.AddListener(this.ProcTalent);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        for(int i = 0; i < EpiphanyTalent.LEVELS_TO_GAIN; i++)
        {
            // ExperienceForNextLevelUp is read again on each pass, so each of the four grants is
            // exactly enough for the level that follows.
            this.runManager.GainExperience(this.runManager.ExperienceForNextLevelUp, invoke_level_up: true);
        }

        // Removed after the loop, so later nights do not fire the talent again.
        this.levelManager.OnNightComplete.RemoveListener(this.ProcTalent);
    }
}
