/*
 * Gives a one-time gold payout on equip: a flat amount that grows with the current night, then a
 * second gain equal to the gold held, which doubles it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MonopolyTalent : Talent
{
    private const int GOLD_TO_GAIN_PER_NIGHT = 50;

    public override string ReferenceName
    {
        get { return "Monopoly"; }
    }

    public override string Description
    {
        get { return "You gain " + goldToGain + " " + StringUtility.FormatTextToCalculation(GOLD_TO_GAIN_PER_NIGHT + " per Night") 
                                + " Gold, then your Gold is doubled" +
                                StringUtility.FormatTextToReferenceStyle("Comes with a physical map, horse armor and the first battle pass for free"); }
    }

    public override TalentRarity Rarity => TalentRarity.Legendary;

    private int goldToGain
    {
        get
        {
            if (runManager != null)
            {
                // The amount scales by night number, so Night 3 gives 150. Without a run manager
                // the text falls back to 50.
                return GOLD_TO_GAIN_PER_NIGHT * levelManager.CurrentNight;
            }

            return GOLD_TO_GAIN_PER_NIGHT;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), goldToGain, GOLD_TO_GAIN_PER_NIGHT);
    }

    public override void Equip()
    {
        runManager.PlayerInstance.GainResource(goldToGain);
        // This runs after the flat gain so the doubling includes it: 100 Gold on Night 3 becomes
        // 250, then gains 250 more.
        runManager.PlayerInstance.GainResource(runManager.PlayerInstance.CurrentResourceValue);
    }
}
