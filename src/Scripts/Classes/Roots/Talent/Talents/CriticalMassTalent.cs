/*
 * Each time the base critical-hit counter reaches its requirement, which starts at 20 crits, the
 * Ability Power multiplier rises by 0.1 for the rest of the Night. The total added is tracked and
 * subtracted when the Night completes. Equip also makes Ability Power a primary stat.
 */
using UnityEngine;

public class CriticalMassTalent : CriticalHitCountTalent
{
    private const float ABILITY_POWER_TO_ADD = 0.1f;
    /// <summary>
    /// Running sum of this Night's bonus: three procs add 0.3 to the multiplier and 0.3 here, and
    /// OnNightComplete subtracts that same 0.3.
    /// </summary>
    private float abilityPowerAdded;

    public override int BaseCriticalHitRequirement
    {
        get
        {
            return 20;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Critical Mass";
        }
    }

    public override string Description
    {
        get
        {
            return "Critically Striking " + this.CriticalHitRequirement.ToString() + " enemies grants " + 10f.ToString() + "% Ability Power until the end of the Night";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), this.CriticalHitRequirement, 10f);
    }

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnNightComplete));
        if (!this.runManager.CharacterClass.PrimaryStats.Contains(CombatStat.AbilityPower))
            this.runManager.CharacterClass.AddPrimaryStat(CombatStat.AbilityPower);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        this.runManager.CharacterSheet.AbilityPowerMultiplier += 0.1f;
        this.abilityPowerAdded += 0.1f;
    }

    private void OnNightComplete()
    {
        this.runManager.CharacterSheet.AbilityPowerMultiplier -= this.abilityPowerAdded;
        this.abilityPowerAdded = 0.0f;
    }
}
