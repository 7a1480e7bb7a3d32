/*
 * Adds twenty combo kills when an ability attack reaches its fifth kill, by listening to the
 * combat manager's kill event.
 */
using UnityEngine;

public class TopPrizeTalent : Talent
{
    private const int ABILITY_KILL_REQUIREMENT = 5;
    private const int COMBO_KILL_INCREASE = 20;

    public override string ReferenceName	=> "Top Prize";

    public override string Description		=> $"Whenever an Ability kills {ABILITY_KILL_REQUIREMENT} or more enemies you gain {COMBO_KILL_INCREASE} kills on the Combo Meter (Triggers once per Ability)";

    public override TalentRarity Rarity		=> TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ABILITY_KILL_REQUIREMENT, COMBO_KILL_INCREASE);
    }

    public override void Equip()
    {
        combatManager.OnAttackKilled.AddListener(OnAttackKilled);
    }

    private void OnAttackKilled(Attack attack, Unit enemy)
    {
        if (!attack.IsAbility)
            return;

        // The check uses equality, not >=, so the proc happens only on the kill that takes the
        // count to exactly 5, and kills six onward are skipped.
        if (attack.KillCount != ABILITY_KILL_REQUIREMENT)
            return;

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // Makes one IncrementComboCount call per combo kill, twenty in all.
        for (int i = 0; i < COMBO_KILL_INCREASE; i++)
            runManager.IncrementComboCount();
    }
}
