/*
 * Rare talent built on ability-use triggers. Its parameterless ProcTalent override runs the shared
 * proc and then spawns two homing missiles from the player in a random direction. The text names
 * the missiles through the first displayed gameplay element's plural name.
 */
using System.Collections.Generic;
using UnityEngine;

public class MechSuitTalent : OnAbilityUseTalent
{
    private const int HOMING_MISSILES_TO_FIRE = 2;

    public override string ReferenceName
    {
        get
        {
            return "Remote Detonator";
        }
    }
    public override string Description
    {
        get
        {
            return "Whenever you use an Ability fire " + HOMING_MISSILES_TO_FIRE + " " + GameplayElementsToDisplay()[0].PluralName;
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, GameplayElementsToDisplay()[0].PluralName);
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
        return string.Format(base.GetLocalizedDescription(), HOMING_MISSILES_TO_FIRE, GameplayElementsToDisplay()[0].PluralName);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement>() { new HomingMissileGameplayElement() };
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // The count comes from HOMING_MISSILES_TO_FIRE, so changing it changes both the
        // description and the number spawned.
        ArcherClass.SpawnHomingMissilesFromPlayerInRandomDirection(HOMING_MISSILES_TO_FIRE);
    }
}
