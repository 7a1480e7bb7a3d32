/*
 * Nova is a circular Attack whose collider radius grows from zero to a given radius over
 * expansion_duration, and it can repeat a set number of times. Fire sets up state and starts the
 * first expansion at once. Each ResetExpansion re-enables the collider, restarts the timer, and
 * schedules the next expansion through a GameEventsManager timed event while expansions remain. At
 * the end of an expansion, Update destroys the object when it has no DestroyAfterTIme component,
 * and otherwise disables the collider.
 */
using UnityEngine;

public class Nova : Attack
{
    public int RestorativeHealingValue;

    public const string NOVA_TAG = "Nova";
    public const int MAXIMUM_ACTIVE_NOVAS = 100;
    private float expansionStartTime = -1;
    private float expansionDuration;
    private float radius;
    private float timeBetweenExpansions;
    private int totalExpansions = 1;
    private int expansionsElapsed = 0;
    public void Fire(Vector2 position, float _radius, float expansion_duration, int damage, int expansions = 1, float time_between_expansions = -1)
    {
        gameEventsManager = Manager.Get<GameEventsManager>();
        destroyAfterTime = GetComponent<DestroyAfterTIme>();

        transform.position = position;
        // Starts at zero so Update grows it from nothing.
        circleCollider.radius = 0;

        expansionStartTime = Time.time;
        expansionDuration = expansion_duration;
        radius = _radius;
        totalExpansions = expansions;
        timeBetweenExpansions = time_between_expansions;

        // The damage argument is stored as BonusDamage.
        BonusDamage = damage;

        Tags.Add(NOVA_TAG);

        ExecuteFireCallbacks();
        // Passing null counts the first expansion. With expansions set to 3, it schedules two
        // more, each time_between_expansions apart.
        ResetExpansion(null);
    }
    private void GenerateNewTimedEvent()
    {
        gameEventsManager.AddTimedEvent(timeBetweenExpansions).OnTimedEventEnded.AddListener(ResetExpansion);
    }
    private void ResetExpansion(TimedEvent timed_event)
    {
        circleCollider.enabled = true;
        expansionsElapsed++;

        expansionStartTime = Time.time;

        if (expansionsElapsed < totalExpansions)
        {
            GenerateNewTimedEvent();
        }
    }
    private CircleCollider2D circleCollider
    {
        get
        {
            return (CircleCollider2D)attackCollider;
        }
    }
    private float timeIntoExpansion
    {
        get
        {
            return Time.time - expansionStartTime;
        }
    }
    protected override void CreateCollider()
    {
        attackCollider = gameObject.AddComponent<CircleCollider2D>();
    }
    private GameEventsManager gameEventsManager;
    private DestroyAfterTIme destroyAfterTime;
    protected override void Update()
    {
        base.Update();

        // Stays at -1 until Fire runs, so the collider does not grow before then.
        if (expansionStartTime > 0)
        {
            // For example, 0.25 seconds into a 0.5-second expansion gives progression 0.5, so the
            // radius is half.
            float expansion_progression = timeIntoExpansion / expansionDuration;

            if (expansion_progression >= 1)
            {
                if(destroyAfterTime == null)
                {
                    Destroy(gameObject);
                }
                else
                {
                    circleCollider.enabled = false;
                }
                return;
            }

            circleCollider.radius = Mathf.Lerp(0, radius, expansion_progression);
        }
    }

    /// <summary>
    /// The directional overload does nothing for a nova. Only the positional Fire above sets it up.
    /// </summary>
    public override void Fire(Direction direction, Vector2 position, float range, float speed, int bonus_damage)
    {
       
    }

    private void OnDestroy()
    {
        // Destroying the object also runs Die, so death handling happens when an expansion ends
        // with no DestroyAfterTIme.
        Die();
    }
}
