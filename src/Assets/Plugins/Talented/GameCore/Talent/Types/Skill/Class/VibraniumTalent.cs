/*
 * After each parry knockback completes, the enemy takes the player's attack damage times 1.0,
 * rounded to an integer, and the talent procs. Equip adds that listener and Unequip removes it.
 */
using UnityEngine;

public class VibraniumTalent : Talent
{
    private const float ATTACK_DAMAGE_RATIO = 1.0f;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Reflectium";

    public override string Description => "Whenever you parry an enemy they take " + reflectionDamage.ToString() + " damage " + StringUtility.FormatTextToCalculation(ATTACK_DAMAGE_RATIO.ToString() + " x Attack Damage");

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), reflectionDamage, ATTACK_DAMAGE_RATIO);
    }

    public int reflectionDamage
    {
        get
        {
            // When no run manager is set, a fixed 5 is returned, so the description text can still
            // be built.
            if (runManager == null)
                return 5;
            return Mathf.RoundToInt(ATTACK_DAMAGE_RATIO * runManager.CharacterSheet.AttackDamage);
        }
    }


    public override void Equip()
    {
        combatManager.OnParryKnockbackCompleted.AddListener(OnParryKnockbackCompleted);
    }

    public override void Unequip()
    {
        combatManager.OnParryKnockbackCompleted.RemoveListener(OnParryKnockbackCompleted);
    }

    private void OnParryKnockbackCompleted(EnemyUnit unit)
    {
        // A null unit is skipped, with no damage and no proc.
        if (unit == null)
            return;

        unit.TryTakeDamage(reflectionDamage);

        ProcTalent();

    }


}
