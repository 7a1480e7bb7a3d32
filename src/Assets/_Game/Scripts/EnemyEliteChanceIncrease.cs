/*
 * Raises the level's elite enemy probability on each Add by 0.05, or by EliteChanceOverride when
 * that is positive. The bonus is offered randomly only while the probability is below 1.
 */
using UnityEngine;

public class EnemyEliteChanceIncrease : EnemyDifficultyBonus
{
    protected virtual float EliteChanceIncrease => 0.05f;
    public float EliteChanceOverride = -1;

    public override bool CanUseAsRandomDifficultyBonus => levelManager.EnemyEliteProbability < 1;

    public override string Description
    {
        get
        {
            // An amount of 1 or more shows the maxed text; otherwise, for example, 0.05 is shown
            // as 5.
            if(eliteChance >= 1)
            {
                return Manager.Get<LocalizationManager>().GetLocalizedValue("Curse-EnemyEliteChanceIncrease-MaxedDescription");
            }

            return string.Format(base.Description, (eliteChance * 100).ToString());
        }
    }

    public override string IconReference => "ExperienceUp";

    private float eliteChance
    {
        get
        {
            // An override of 0 or the default -1 falls back to EliteChanceIncrease.
            if (EliteChanceOverride > 0)
            {
                return EliteChanceOverride;
            }

            return EliteChanceIncrease;
        }
    }

    public override void Add()
    {
        levelManager.EnemyEliteProbability += eliteChance;
    }

    public override void Remove()
    {
    }
}
