/*
 * When a combo of the required level is reached, it adds 0.1 to CharacterSize, shown as 10%, with
 * procs limited by the base's MaxProcsPerDay of 1. The total added is stored and subtracted when
 * the night completes, leaving other size changes untouched.
 */
using UnityEngine;
using UnityEngine.Events;

public class ColossalComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 1;
    const float SIZE_INCREASE_RATIO = 0.1f;
    float amountAdded;

    public override string ReferenceName => "Colossal Chain";

    public override string Description => $"When you gain a [{GetRequiredComboLevelName()}] Combo your Size is increased by {SIZE_INCREASE_RATIO * 100}% until the end of the Night";

    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());

    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool IsChainTalent => true;

    public override int MaxProcsPerDay => 1;

    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;

    protected override string GetLocalizedDescription()
    {
        // SIZE_INCREASE_RATIO * 100 gives 10 for the percentage slot after the combo level name.
        return string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName(), SIZE_INCREASE_RATIO * 100);
    }

    override public void ProcTalent()
    {
        base.ProcTalent();

        runManager.CharacterSheet.CharacterSize += SIZE_INCREASE_RATIO;
        // Summed across procs so one subtraction at night's end undoes them all; for example, two
        // procs remove 0.2.
        amountAdded += SIZE_INCREASE_RATIO;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();
        runManager.CharacterSheet.CharacterSize -= amountAdded;
        // Cleared so a later night-complete event with no proc subtracts nothing.
        amountAdded = 0f;
    }
}
