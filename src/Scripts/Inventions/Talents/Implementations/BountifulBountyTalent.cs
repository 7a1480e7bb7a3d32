/*
 * Epic bounty talent that, after 30 qualifying kills (fewer with bounty reductions), drops an
 * experience sack worth 20 times the run's experience bonus ratio. The sack lands at the last
 * killed enemy's position, or near the player when no kill has been recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public class BountifulBountyTalent : BountyTalent
{
    public const int EXPERIENCE_TO_GRANT = 20;

    public override string ReferenceName
    {
        get
        {
            return "Bountiful Bounty";
        }
    }
    public override string Description
    {
        get
        {
            // Uses the effective count, so the text reflects any bounty reduction in force.
            return "Killing " + EffectiveEnemyKillsRequired + " enemies grants a huge sack of experience gems";
        }
    }
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }
    public override int BaseEnemyKillsRequired
    {
        get
        {
            return 30;
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, EffectiveEnemyKillsRequired);
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement>() { new LootGameplayElement() };
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillsRequired);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        Vector3 spawn_position = Vector3.zero;
        if (mostRecentEnemyKilled != null)
        {
            spawn_position = mostRecentEnemyKilled.transform.position;
        }
        else
        {
            // Fallback position: a random direction vector scaled to 2.5 to 4.5 units from the
            // player.
            Direction recommended_direction = InputManager.GetRandomDirection();
            spawn_position = playerUnit.transform.position + Random.Range(2.5f, 4.5f) * (Vector3)(InputManager.DirectionVectors[recommended_direction]);
        }
        Manager.Get<LootManager>().AddExperienceSackToLocation(EXPERIENCE_TO_GRANT * runManager.GetExperienceBonusRatio(), spawn_position);
    }
}
