/*
 * Waits for the next Night to finish, then doubles the Ability Power multiplier once and makes
 * sure Ability Power is a primary stat of the class.
 */
using UnityEngine;

public class BoonTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Boon";
        }
    }

    public override string Description
    {
        get
        {
            return "At the end of the next Night your Ability Power is doubled";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override void Equip()
    {
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.ProcTalent));
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        this.runManager.CharacterSheet.AbilityPowerMultiplier *= 2f;
        if (!this.runManager.CharacterClass.PrimaryStats.Contains(CombatStat.AbilityPower))
            this.runManager.CharacterClass.AddPrimaryStat(CombatStat.AbilityPower);
        // Removing its own listener keeps later Night completions from doubling again; UnityEvent
        // matches the new delegate to the old one by target and method.
        this.levelManager.OnNightComplete.RemoveListener(new UnityEngine.Events.UnityAction(this.ProcTalent));
    }
}
