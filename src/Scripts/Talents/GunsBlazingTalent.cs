/*
 * Triples attack damage while basic attacks fire five or more shots. Just before each basic attack
 * completes, the bonus from the previous proc is removed from the character sheet. A fresh proc
 * then follows if the shot count still meets the requirement, so the bonus carries into the next
 * attack.
 */
using UnityEngine;

public class GunsBlazingTalent : Talent
{
    #region Private Constants

    private const int SHOTS_PER_BASIC_ATTACK_REQUIREMENT = 5;

    #endregion

    #region Private Fields

    private int bonusAttackDamageMultiplier = 2;

    private int attackDamageAdded;

    #endregion

    #region Display Fields

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Guns Blazing";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you fire " + SHOTS_PER_BASIC_ATTACK_REQUIREMENT + " or more objects with a single Basic Attack your next Basic Attack deals triple damage";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), SHOTS_PER_BASIC_ATTACK_REQUIREMENT);
    }
    #endregion

    #region Public Methods

    public override void Equip()
    {
        runManager.PlayerInstance.OnAnyBasicAttackPreComplete.AddListener(OnAnyBasicAttackPreComplete);
    }

    private void OnAnyBasicAttackPreComplete()
    {
        // Removing the old bonus first keeps it from compounding: with 10 damage a proc adds 20
        // for a total of 30, and the next check drops back to 10 before adding 20 again.
        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        attackDamageAdded = 0;


        if (runManager.CharacterSheet.ShotsPerBasicAttack < SHOTS_PER_BASIC_ATTACK_REQUIREMENT)
            return;

        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // Computed from the damage after the old bonus is gone, so the amount added is twice the
        // base and the total is three times the base.
        attackDamageAdded = runManager.CharacterSheet.AttackDamage * bonusAttackDamageMultiplier;

        runManager.CharacterSheet.AttackDamage += attackDamageAdded;


    }
    #endregion
}
