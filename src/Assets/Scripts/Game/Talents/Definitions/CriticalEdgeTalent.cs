using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires basic attacks in random directions each time the Critical Strike requirement is met.
/// </summary>
public class CriticalEdgeTalent : CriticalHitCountTalent
{
    /// <summary>
    /// How many basic attacks to fire when procced.
    /// </summary>
    public int BASIC_ATTACKS_TO_FIRE = 2;

    /// <summary>
    /// How many enemies this talent must Critically Strike before proccing. Not affected by Critical Count Reduction.
    /// </summary>
    public override int BaseCriticalHitRequirement => 8;
    
    /// <summary>
    /// The name displayed of the talent in a human readable format, used for localisation.
    /// </summary>
    public override string ReferenceName => "Critical Edge";

    /// <summary>
    /// The description of the talent in a human readable format, used for localisation.
    /// </summary>
    public override string Description => "Critically Striking " + this.CriticalHitRequirement.ToString() + " enemies causes you to fire " + this.BASIC_ATTACKS_TO_FIRE.ToString() + " basic attacks in random directions";

    /// <summary>
    /// The rarity of this talent. How commonly it appears in the world.
    /// </summary>
    public override TalentRarity Rarity => TalentRarity.Rare;
    
    /// <summary>
    /// Uses the scaled requirement, so the count shown follows Critical Count Reduction.
    /// </summary>
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.CriticalHitRequirement, this.BASIC_ATTACKS_TO_FIRE);
    public override void ProcTalent() 
    {
        base.ProcTalent();

        // Directions already fired in this proc are passed to each pick. The list grows by one per
        // shot.
        List<Direction> previouslyFiredAttackDirections = new List<Direction>();
        for (int i = 0; i < this.BASIC_ATTACKS_TO_FIRE; i++)
        {
            Direction directionToShoot = InputManager.GetRandomDirection(previouslyFiredAttackDirections);
            
            this.playerUnit.ExecuteAttack(direction: directionToShoot, from_talent: true);

            previouslyFiredAttackDirections.Add(directionToShoot);
        }
    }
}
