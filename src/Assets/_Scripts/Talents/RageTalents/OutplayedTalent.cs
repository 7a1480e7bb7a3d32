/*
 * On each parry proc, raises the combo meter by calling IncrementComboCount once per point of
 * COMBO_METER_INCREASE, which is one call here.
 */
using UnityEngine;

public class OutplayedTalent : OnParryTalent
{
    private const int COMBO_METER_INCREASE = 1;

    public override string ReferenceName => "Outplayed";
    public override string Description => "Whenever you Parry an enemy, increase the Combo Meter by " + COMBO_METER_INCREASE;
    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), COMBO_METER_INCREASE);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        for (int i = 0; i < COMBO_METER_INCREASE; i++)
            runManager.IncrementComboCount();
    }
}
