/*
 * Epic talent that listens for ability use and, for projectile abilities only, has a 50% chance to
 * fire the same ability again half a second later. The repeat goes through ForceUseFromDirection
 * in a random direction other than the last one used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConservationTalent : OnAbilityUseTalent
{
    private const float PROC_CHANCE = 0.5f;
    public override string ReferenceName
    {
        get
        {
            return "Conservation";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you use a Directional Ability you have a " + PROC_CHANCE * 100f + "% chance to use the same Directional Ability in a random lane without using a charge";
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
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    public override void ProcTalent(Ability ability)
    {
        // Non-projectile abilities never trigger it; this override replaces the base roll with its
        // own PROC_CHANCE check.
        ProjectileAbility projectile_ability = ability as ProjectileAbility;
        if(projectile_ability == null)
        {
            return;
        }

        if(Random.value > PROC_CHANCE)
        {
            return;
        }

        TimedEvent extra_ability_event = qn.AddTimedEvent(0.5f);
        extra_ability_event.OnTimedEventEnded.AddListener((timed_event) => 
        {
            // The direction is read when the delay ends, so it reflects the ability's latest use
            // at that moment.
            Direction direction_last_used = projectile_ability.MostRecentlyUsedDirection;
            List<Direction> excluded_directions = new List<Direction>();
            excluded_directions.Add(direction_last_used);
            Direction random_direction = InputManager.GetRandomDirection(excluded_directions);
            projectile_ability.ForceUseFromDirection(random_direction);

            // The base call rolls ProcChance, which is 1 by default, and runs the shared proc
            // after the forced use.
            base.ProcTalent(ability);
        });
    }
}
