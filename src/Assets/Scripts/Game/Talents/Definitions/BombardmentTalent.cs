/*
 * Gives the clip two more shots and cuts reload time by 2% for each shot the clip held above four
 * before those two were added, capped at 10%. Equip adds the shots first and then applies the
 * reload cut. Both description builders show the same percentage that Equip grants. Before
 * purchase they read the current clip. After purchase they subtract the two added shots to rebuild
 * the same figure.
 */
using UnityEngine;

public class BombardmentTalent : Talent
{
    private const float RELOAD_SPEED_PER_SHURIKEN = 0.02f;
    private const float MAXIMUM_RELOAD_SPEED = 0.1f;
    private const int SHURIKENS_TO_ADD = 2;

    public override string ReferenceName => "Bombardment";
    public override string Description
    {
        get
        {
            // Fallback shown when runManager is null, since both computed properties read
            // runManager.CharacterSheet and cannot be evaluated without it.
            float displayedReloadSpeedIncrease = 0.01f;

            if (this.runManager != null)
            {
                // After purchase, ShotsPerClip already includes the two added shots, so
                // reloadSpeedToGain is used because it removes them again.
                if (this.Purchased == true)
                {
                    displayedReloadSpeedIncrease = this.reloadSpeedToGain;
                }
                else
                {
                    displayedReloadSpeedIncrease = this.reloadSpeedToDisplay;
                }
            }

            return "Your clip contains " + BombardmentTalent.SHURIKENS_TO_ADD.ToString() + " additional Shurikens, gain " + Mathf.RoundToInt(100f * displayedReloadSpeedIncrease).ToString() + "% Reload Speed (Max " + (BombardmentTalent.MAXIMUM_RELOAD_SPEED * 100f).ToString() + "%) " + StringUtility.FormatTextToCalculation(((100f * BombardmentTalent.RELOAD_SPEED_PER_SHURIKEN).ToString() + "% for every extra Shuriken in your Clip"), addZerosAtTheEnd: true);
        }
    }
    protected override string GetLocalizedDescription()
    {
        float displayedReloadSpeedIncrease = 0.01f;

        if (this.runManager != null)
        {
            if (this.Purchased == true)
            {
                displayedReloadSpeedIncrease = this.reloadSpeedToGain;
            }
            else
            {
                displayedReloadSpeedIncrease = this.reloadSpeedToDisplay;
            }
        }

        return string.Format(base.GetLocalizedDescription(), BombardmentTalent.SHURIKENS_TO_ADD, Mathf.RoundToInt(100f * displayedReloadSpeedIncrease), BombardmentTalent.MAXIMUM_RELOAD_SPEED * 100f, 100f * BombardmentTalent.RELOAD_SPEED_PER_SHURIKEN);
    }
    
    public override TalentRarity Rarity => TalentRarity.Rare;

    /// <summary>
    /// Pre-purchase bonus from the clip as it stands. A 6-shot clip gives 0.02 * (6 - 4) = 0.04,
    /// shown as 4%. A 12-shot clip gives 0.16, which is capped to 0.1. A 4-shot clip gives 0.
    /// </summary>
    private float reloadSpeedToDisplay => Mathf.Min(BombardmentTalent.MAXIMUM_RELOAD_SPEED, BombardmentTalent.RELOAD_SPEED_PER_SHURIKEN * (this.runManager.CharacterSheet.ShotsPerClip - 4));

    /// <summary>
    /// Same formula with the two added shots taken back out first. An 8-shot clip after equip gives
    /// 0.02 * (8 - 2 - 4) = 0.04.
    /// </summary>
    private float reloadSpeedToGain => Mathf.Min(BombardmentTalent.MAXIMUM_RELOAD_SPEED, BombardmentTalent.RELOAD_SPEED_PER_SHURIKEN * ((this.runManager.CharacterSheet.ShotsPerClip - BombardmentTalent.SHURIKENS_TO_ADD) - 4));
    public override void Equip()
    {
        // Must run before reloadSpeedToGain is read, because that property subtracts
        // SHURIKENS_TO_ADD and expects the shots to be in the clip already.
        this.runManager.CharacterSheet.ShotsPerClip += BombardmentTalent.SHURIKENS_TO_ADD;

        // The cut is proportional to the current reload time. A 2.0 s reload with a 0.04 gain
        // loses 0.08 s and becomes 1.92 s.
        float refundedReloadTime = this.runManager.CharacterSheet.ReloadTime * this.reloadSpeedToGain;
        this.runManager.CharacterSheet.ReloadTime -= refundedReloadTime;

        // Keeps TimeBetweenAttacks from staying longer than the shortened reload time.
        if (this.runManager.CharacterSheet.TimeBetweenAttacks > this.runManager.CharacterSheet.ReloadTime)
        {
            this.runManager.CharacterSheet.TimeBetweenAttacks = this.runManager.CharacterSheet.ReloadTime;
        }
    }
}
