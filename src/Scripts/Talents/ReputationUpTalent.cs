/*
 * Raises Influence by 0.1, the chance the text shows for an extra trophy on quest completion, and
 * makes Influence a primary stat of the current class.
 */
using UnityEngine;

public class ReputationUpTalent : Talent
{
    public const float ADDITIONAL_TROPHY_CHANCE_INCREASE = 0.1f;

    public override TalentRarity Rarity { get { return TalentRarity.Common; } }
    public override string ReferenceName { get { return "Influence Up"; } }
    public override string Description { get { return "Completing Quests has a " + (100.0f * ReputationGainIncrease).ToString() + "% chance to grant an extra Trophy"; } }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * ReputationGainIncrease);
    }

    public virtual float ReputationGainIncrease => ADDITIONAL_TROPHY_CHANCE_INCREASE;

    public override void Equip()
    {
        runManager.CharacterSheet.Influence += ReputationGainIncrease;
        // The Contains check keeps Influence from being added twice when more than one copy is
        // equipped.
        if (!runManager.CharacterClass.PrimaryStats.Contains(CombatStat.Influence))
        {
            runManager.CharacterClass.AddPrimaryStat(CombatStat.Influence);
        }
    }
}
