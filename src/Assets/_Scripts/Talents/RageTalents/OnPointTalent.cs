/*
 * Each critical strike adds 2 AttackDamage, stacking up to 6, and the next basic attack that does
 * not crit removes the whole stack. Equip registers only these two listeners.
 */
using UnityEngine;

public class OnPointTalent : ColdStreakTalent
{
    private const int MAXIMUM_ATTACK_DAMAGE_TO_ADD = 6;
    private const int ATTACK_DAMAGE_TO_ADD = 2;

    int attackDamageAdded = 0;

    public override string ReferenceName => "On Point";
    public override string Description => "Whenever you Critically Strike you gain " + ATTACK_DAMAGE_TO_ADD + " Attack Damage until your next Non-Critical Strike (Maximum " + MAXIMUM_ATTACK_DAMAGE_TO_ADD + ")";

    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ATTACK_DAMAGE_TO_ADD, MAXIMUM_ATTACK_DAMAGE_TO_ADD);
    }

    public override void Equip()
    {
        runManager.OnPlayerBasicAttackDidntCrit.AddListener(OnPlayerBasicAttackDidntCrit);
        runManager.OnPlayerCrit.AddListener(OnPlayerCriticallyStruck);
    }

    protected void OnPlayerCriticallyStruck()
    {
        // Stacks go 2, 4, 6; at 6, further crits change nothing and count no proc.
        if (attackDamageAdded >= MAXIMUM_ATTACK_DAMAGE_TO_ADD)
            return;

        attackDamageAdded += ATTACK_DAMAGE_TO_ADD;
        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_TO_ADD;
        ProcTalent();
    }

    protected void OnPlayerBasicAttackDidntCrit()
    {
        // With no stack, this subtracts zero.
        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        attackDamageAdded = 0;
    }
}
