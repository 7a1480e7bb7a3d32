/*
 * Loot that adds ExperienceToGrant to the run when picked up. When it is removed, it hides its
 * sprite and, if it has a trail, waits the trail's lifetime through a timed event before it
 * destroys itself, so the trail can fade out first. AnimateToScaleAndColor also widens the trail,
 * capped at five times its width on wake, and tints it halfway toward white.
 */
using UnityEngine;

public class ExperienceGrantingObject : LootObject
{
    public bool IsSpecial;

    public override bool IsSpecialLoot => IsSpecial;

    TrailRenderer trailRenderer;
    
    public float ExperienceToGrant { get; private set; } = 1;

    GameEventsManager eventsManager;

    float absoluteMaximumTrailSize;

    protected override void Awake()
    {
        base.Awake();

        trailRenderer = GetComponentInChildren<TrailRenderer>();
        eventsManager = Manager.Get<GameEventsManager>();

        if (trailRenderer == null)
            return;

        // The cap is fixed from the width on wake, so repeated scaling cannot grow the trail
        // without limit.
        absoluteMaximumTrailSize = trailRenderer.startWidth * 5;
    }

    public override void AnimateToScaleAndColor(float scale_multiplier, Color target_color, float duration = 0.25F)
    {
        base.AnimateToScaleAndColor(scale_multiplier, target_color, duration);

        if (trailRenderer == null)
            return;

        // For example, with a start width of 0.1 the cap is 0.5, so repeated calls with a
        // multiplier of 2 give 0.2, then 0.4, then 0.5.
        float start_width = Mathf.Min(trailRenderer.startWidth * scale_multiplier, absoluteMaximumTrailSize);

        trailRenderer.startWidth = start_width;

        // Averages the target with white. Red (1,0,0,1) becomes (1,0.5,0.5,1).
        Color trail_color = (Color.white + target_color) / 2f;
        trailRenderer.startColor = trail_color;
        trailRenderer.endColor = trail_color;
    }

    public void SetExperienceToGrant(float experience_to_grant)
    {
        ExperienceToGrant = experience_to_grant;
    }

    public override void ActiveLootEffect()
    {
        base.ActiveLootEffect();

        runManager.GainExperienceValue(ExperienceToGrant);
    }

    protected override void Remove()
    {
        spriteRenderer.enabled = false;

        if(trailRenderer != null)
        {
            // trailRenderer.time is how many seconds a trail point lives, so the object is
            // destroyed once the trail has fully faded.
            eventsManager
                .AddTimedEvent(trailRenderer.time)
                .OnTimedEventEnded
                .AddListener(OnCollectionTimeEventEnded);
        }
        else
        {
            Destroy(gameObject);
        }
        
    }

    void OnCollectionTimeEventEnded(TimedEvent timed_events)
    {
        Destroy(gameObject);
    }
}
