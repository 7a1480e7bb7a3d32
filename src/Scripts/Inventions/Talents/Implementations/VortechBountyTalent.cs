/*
 * Rare bounty talent that fires one homing missile from the player in a random direction each time
 * its kill counter reaches 15, or fewer with bounty reductions. Its text takes the missile name
 * from the first displayed gameplay element.
 */
using System.Collections.Generic;
using UnityEngine;
using static KeywordManager;

public class VortechBountyTalent : BountyTalent
{
    private const int HOMING_MISSILES_TO_FIRE = 1;

    public override string ReferenceName
    {
        get
        {
            return "Vortech Bounty";
        }
    }
    public override string Description
    {
        get
        {
            return "Killing " + EffectiveEnemyKillsRequired + " enemies fires " + HOMING_MISSILES_TO_FIRE + " " + GameplayElementsToDisplay()[0].Name;
        }
    }
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }
    public override string Enhancement
    {
        get
        {
            // The format string receives the plural name as {0} and the effective kill count as
            // {1}.
            return string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName, EffectiveEnemyKillsRequired);
        }
    }
    public override int BaseEnemyKillsRequired
    {
        get
        {
            return 15;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // Here the order differs: kill count is {0}, missile count is {1}, and the plural name is
        // {2}.
        return string.Format(base.GetLocalizedDescription(), EffectiveEnemyKillsRequired, HOMING_MISSILES_TO_FIRE, GameplayElementsToDisplay()[0].PluralName);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement> { new HomingMissileGameplayElement() };
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        ArcherClass.SpawnHomingMissilesFromPlayerInRandomDirection(HOMING_MISSILES_TO_FIRE);
    }
}
