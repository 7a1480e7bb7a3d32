/*
 * Chain talent that shortens TimeBetweenAttacks by a tenth of its current value at the required
 * combo level, so attacks come faster. It lengthens the interval back by the total removed when
 * the night completes.
 */
using UnityEngine;

public class SavageComboTalent : ComboLevelIncreaseTalent
{
    const int REQUIRED_COMBO_LEVEL = 1;
    const float ATTACK_SPEED_INCREASE_RATIO = 0.1f;

    float amountRemoved = 0;
    public override string ReferenceName => "Savage Chain";
    public override string Description => "When you gain a [" + GetRequiredComboLevelName() + "] Combo your Attack Speed is increased by " + (100 * ATTACK_SPEED_INCREASE_RATIO) + "% until the end of the Night";
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), GetRequiredComboLevelName(), 100 * ATTACK_SPEED_INCREASE_RATIO);

    public override string Enhancement => string.Format(base.Enhancement, GetRequiredComboLevelName());
    public override bool HasEnhancement => canProc;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool IsChainTalent => true;
    public override int MaxProcsPerDay => 1;
    public override int ComboLevelForProc => REQUIRED_COMBO_LEVEL;

    public override void ProcTalent()
    {
        base.ProcTalent();

        // TimeBetweenAttacks 1.0 gives a reduction of 0.1, leaving 0.9; a second proc the same
        // night removes 0.09 more.
        var attack_speed_reduction = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_INCREASE_RATIO;
        runManager.CharacterSheet.TimeBetweenAttacks -= attack_speed_reduction;
        amountRemoved += attack_speed_reduction;
    }

    protected override void OnNightComplete()
    {
        base.OnNightComplete();

        // Restores the sum of all cuts rather than a fixed 10%, so the starting interval comes
        // back exactly.
        runManager.CharacterSheet.TimeBetweenAttacks += amountRemoved;
        amountRemoved = 0;
    }
}
