/*
 * Rare quest talent that raises the ability power multiplier by 0.25 per completed quest until the
 * night completes. The gain is tracked so the exact total can be removed. Equip also makes sure
 * ability power is one of the class's primary stats.
 */
using UnityEngine;

public class WellConnectedTalent : QuestCompletionTalent
{
    private const float ABILITY_POWER_TO_GAIN = 0.25f;
    private float abilityPowerGained;

    public override string ReferenceName
    {
        get
        {
            return "Well Connected";
        }
    }

    public override string Description
    {
        get
        {
            // 0.25 shows as 25 in the text.
            return "Whenever you complete a Quest your Ability Power is increased by " + (ABILITY_POWER_TO_GAIN*100).ToString()
                + "% until the end of the Night";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string output = string.Format(base.GetLocalizedDescription(), 100f * ABILITY_POWER_TO_GAIN);
        return output;
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
        // The stat is added only when missing, so repeated equips do not duplicate it.
        if (!runManager.CharacterClass.PrimaryStats.Contains(CombatStat.AbilityPower))
            runManager.CharacterClass.AddPrimaryStat(CombatStat.AbilityPower);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_TO_GAIN;
        // Example: three quests add 0.75 to the multiplier, and the same 0.75 is recorded here.
        abilityPowerGained += ABILITY_POWER_TO_GAIN;
    }

    private void OnNightComplete()
    {
        // The recorded total is subtracted and reset to zero, ready for the next night.
        runManager.CharacterSheet.AbilityPowerMultiplier -= abilityPowerGained;
        abilityPowerGained = 0;
    }
}
