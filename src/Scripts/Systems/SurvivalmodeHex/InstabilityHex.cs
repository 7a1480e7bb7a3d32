using UnityEngine;
using UnityEngine.Events;

public class InstabilityHex : Hex
{
    /// <summary>
    /// The amount of size to increase per growth.
    /// </summary>
    private const float SIZE_INCREASE_PER_SECOND = 0.25f;
    
    /// <summary>
    /// The amount of time in seconds between enemies growing larger.
    /// </summary>
    private const float TIME_BETWEEN_GROWTHS = 3f;
    
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string RepresentativeTalentIcon => "UnnaturalGrowth";

    public override void Activate()
    {
        base.Activate();
        // Starts a self-renewing three-second growth cycle.
        GenerateNewTimedEvent();
    }
    
    /// <summary>
    /// Triggers whenever a timed event ends, causing enemies to get larger.
    /// </summary>
    /// <param name="timed_event"></param>
    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        // Rescheduled before the combat check, so growth resumes when the next combat starts.
        GenerateNewTimedEvent();

        if (!tg.CombatInProgress)
        {
            return;
        }
        
        for (int i = 0; i < tg.LivingEnemyUnits.Count; i++)
        {
            EnemyUnit enemy_unit = tg.LivingEnemyUnits[i];

            // Growth stops once past 2. From 1 the multiplier goes 1.25, 1.5, 1.75, 2, 2.25, and
            // then stops.
            if (enemy_unit.scaleMultiplier > 2f)
            {
                continue;
            }

            // Units still at zero scale are skipped, such as a gravestone that is still scaling
            // in.
            if (enemy_unit.transform.localScale.x <= 0f)
            {
                continue;
            }
            
            if (enemy_unit.HideTween != null)
            {
                continue;
            }

            // Adds 0.25 on each three-second tick.
            enemy_unit.SetScaleMultiplier(enemy_unit.scaleMultiplier + SIZE_INCREASE_PER_SECOND, 0.5f);
        }
    }
    
    /// <summary>
    /// Adds a new timed event that triggers the next growth.
    /// </summary>
    private void GenerateNewTimedEvent()
    {
        gameEventsManager.AddTimedEvent(TIME_BETWEEN_GROWTHS).OnTimedEventEnded.AddListener(OnTimedEventEnded);
    }
}
