/*
 * Adds 0.05 to the talent manager's MysteryTalentChance on each Add, shown as 5 in the
 * description. The amount is a public field rather than a constant.
 */
using UnityEngine;

public class MysteryTalentChance : EnemyDifficultyBonus
{
    public float MYSTERY_TALENT_CHANCE_INCREASE = 0.05f;
    public override bool CanUseAsRandomDifficultyBonus => false;

    public override string Description => string.Format(base.Description, 100f * MYSTERY_TALENT_CHANCE_INCREASE);

    public override void Add()
    {
        Manager.Get<TalentManager>().MysteryTalentChance += MYSTERY_TALENT_CHANCE_INCREASE;
    }

    public override void Remove()
    {

    }
}
