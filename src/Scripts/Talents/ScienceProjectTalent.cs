/*
 * A Bounty talent that counts only kills of enemies carrying Shrink and adds one random Common
 * talent on each proc. It supplies BountyTalent with the kill threshold of 30 and with the enemy
 * filter.
 */
using UnityEngine;

public class ScienceProjectTalent : BountyTalent
{
    public override string ReferenceName => "Science Project";
    public override string Description => $"Every {BaseEnemyKillsRequired} Shrunk enemies you kill grant a random Common Talent\n\n(Science Project counts as a Bounty Talent)";
    public override TalentRarity Rarity => TalentRarity.Epic;

    public override int BaseEnemyKillsRequired => 30;

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), BaseEnemyKillsRequired);
    }

    /// <summary>
    /// Units that are not EnemyUnit never count. An enemy counts only while GetStatusEffect finds a
    /// ShrinkStatusEffect on it.
    /// </summary>
    protected override bool EnemyMeetsRequirements(Unit enemy)
    {
        EnemyUnit enemyUnit = enemy as EnemyUnit;

        if (enemyUnit == null)
        {
            return false;
        }

        return enemyUnit.GetStatusEffect<ShrinkStatusEffect>() != null;
    }

    /// <summary>
    /// BoughtOutTalent calls ProcTalent directly on every Bounty talent, so each of its timer procs
    /// also grants one Common talent here, regardless of kills.
    /// </summary>
    public override void ProcTalent()
	{
        runManager.CharacterClass.AddRandomCommonTalents(1);
    }
}
