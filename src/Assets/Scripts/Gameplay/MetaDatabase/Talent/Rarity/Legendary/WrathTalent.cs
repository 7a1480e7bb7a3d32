/*
 * Raises attack damage once per night when maximum rage is reached, scaled by the player's rage
 * pool. AddBuff adds AttackDamageToGain to the sheet and records the amount. OnDayComplete is
 * subscribed to night completion. It removes the recorded amount and clears the inherited
 * buffApplied flag so the buff can apply again next night.
 */
using UnityEngine;

public class WrathTalent : OnMaximumRageReachedTalent
{
    public override string ReferenceName => "Wrath";
    public override string Description => "Once per Night, if you reach Maximum Rage your Attack Damage is increased by " + AttackDamageToGain.ToString() + " " + StringUtility.FormatTextToCalculation(2.ToString() + " for every " + 5.ToString() + " Rage", true) + " until the end of the Night";
    public override TalentRarity Rarity => TalentRarity.Legendary;

    private const int ATTACK_DAMAGE_PER_RAGE = 2;
    private const int RAGE_REQUIREMENT = 5;
    private int attackDamageAdded = 0;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), AttackDamageToGain, ATTACK_DAMAGE_PER_RAGE, RAGE_REQUIREMENT);
    }

    public int AttackDamageToGain
    {
        get
        {
            if (runManager == null)
            {
                return 8;
            }

            // Integer division floors first: a rage pool of 23 gives 23 / 5 = 4, times 2 = 8
            // damage. With no run manager the value is also 8.
            return (runManager.PlayerInstance.MaxResourcePoints / RAGE_REQUIREMENT) * ATTACK_DAMAGE_PER_RAGE;
        }
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(OnDayComplete);
    }

    protected override void AddBuff()
    {
        base.AddBuff();
        // Stored so the night-end removal subtracts exactly what was added, even if the rage pool
        // changes later.
        attackDamageAdded = AttackDamageToGain;
        runManager.CharacterSheet.AttackDamage += attackDamageAdded;
    }

    private void OnDayComplete()
    {
        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        attackDamageAdded = 0;
        buffApplied = false;
    }
}
