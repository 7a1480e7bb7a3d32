/*
 * Loot pickups that spill a short random distance when spawned, wait a randomised delay, then
 * tween toward the player and are collected once within range. The delay is measured from
 * spawnTime. AnimateToScaleAndColor resets spawnTime when it grows the object, and
 * BeginCollectInstantly moves it back. Update starts the collection tween once the delay passes.
 * Collection then notifies LootManager, destroys the object and runs the subclass's loot effect.
 */
using DG.Tweening;
using UnityEngine;

public abstract class LootObject : WorldObject
{
    [SerializeField]
    private float averageTimeUntilCollection = 2f;
    [Header("Collection")]
    [SerializeField]
    private float timeUntilCollectionVariance;
    [SerializeField]
    private float collectionSpeed = 4f;
    [SerializeField]
    private Ease jumpTweenEase = Ease.InCubic;
    /// <summary>
    /// Must be set before Start runs, for example right after instantiation, to skip the spill
    /// tween.
    /// </summary>
    public bool CancelMovement = false;
    [Header("Spill Positioning")]
    [SerializeField]
    private float positionalVariance = 0.25f;
    [SerializeField]
    private float spillDuration = 0.25f;

    protected RunManager runManager;
    protected LootManager lootManager;
    protected PlayerUnit playerUnit;
    protected LevelManager levelManager;

    protected SpriteRenderer spriteRenderer;
    protected bool collected = false;
    protected float absoluteMaximumScale = 3f;

    private float timeUntilCollection;
    private float spawnTime;
    private Tween collectionTween;

    protected const float MAXIMUM_SIZE_MULTIPLIER = 5f;
    protected float currentScale;


    public virtual bool IsSpecialLoot
    {
        get
        {
            return true;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        spriteRenderer = GetComponent<SpriteRenderer>();
        runManager = Manager.Get<RunManager>();
        lootManager = Manager.Get<LootManager>();
        levelManager = Manager.Get<LevelManager>();
        playerUnit = runManager.PlayerInstance;
        // Picked once per object; with the defaults (2 and 0 variance) every object waits exactly
        // 2 seconds.
        timeUntilCollection = averageTimeUntilCollection + Random.Range(-timeUntilCollectionVariance, timeUntilCollectionVariance);
        spawnTime = Time.time;

        // With a starting scale of 1 the cap is 5.
        absoluteMaximumScale = (transform.localScale.x * MAXIMUM_SIZE_MULTIPLIER);

    }

    protected virtual void Start()
    {
        if(CancelMovement == true){
            return;
        }

        float xOffset = Random.Range(-positionalVariance, positionalVariance);
        float yOffset = Random.Range(-positionalVariance, positionalVariance);
        Vector3 targetPosition = transform.position + new Vector3(xOffset, yOffset);
        transform.DOMove(targetPosition, spillDuration);
    }

    public bool MaximumScaleReached
    {
        get{
            // Exact float equality holds only after the Mathf.Min in AnimateToScaleAndColor has
            // clamped to the cap. For example, from 1 with multiplier 2 the scale goes 2, 4, then
            // min(8, 5) = 5, reached.
            return currentScale == absoluteMaximumScale;
        }
    }

    public virtual void AnimateToScaleAndColor(float scale_multiplier, Color target_color, float duration = 0.25f)
    {
        float current_scale = transform.localScale.x;
        currentScale = Mathf.Min(current_scale * scale_multiplier, absoluteMaximumScale);
        float target_scale = currentScale;
        transform.DOScale(target_scale, duration);
        Color intermediary_color = Color.Lerp(spriteRenderer.color, target_color, 0.5f);
        spriteRenderer.DOColor(intermediary_color, duration);

        // Growing restarts the collection countdown, so an object that keeps growing keeps
        // delaying its pickup.
        if(current_scale < target_scale){
            spawnTime = Time.time;
        }
    }

    public void SetEase(Ease ease)
    {
        jumpTweenEase = ease;
    }

    public void BeginCollectInstantly()
    {
        // Pushing spawnTime back by the full delay makes Update's elapsed-time check pass on the
        // next frame, provided collection has not already begun.
        spawnTime -= timeUntilCollection;
    }

    protected override void Update()
    {
        base.Awake();
        if (collectionTween == null && Time.time - spawnTime >= timeUntilCollection)
        {
            BeginCollection();
        }
        if (collectionTween != null && IsInCollectionRange() && !collected)
        {
            Collect();
            // Stops Collect from running again in later frames.
            collected = true;
        }
    }

    protected bool IsInCollectionRange()
    {
        // With no player left to fly to, the loot removes itself and never counts as collected.
        if(playerUnit == null){
            Destroy(gameObject);
            return false;
        }
        return Vector3.Distance(transform.position, playerUnit.transform.position) < 0.35f;
    }

    protected virtual void BeginCollection()
    {
        // The target is the player's position at this moment; the tween does not follow later
        // movement.
        Vector3 target_transform = playerUnit.transform.position;
        // Constant speed: 2 units away at speed 4 gives a 0.5 second tween.
        float duration = Vector3.Distance(target_transform, transform.position) / collectionSpeed;
        collectionTween = transform.DOMove(target_transform, duration).SetEase(jumpTweenEase);
    }

    public virtual void ActiveLootEffect()
    {

    }

    protected void Collect()
    {
        // Killing the tween stops further movement.
        collectionTween.Kill();
        lootManager.SetLootObjectCollected(this);
        // Destroy takes effect at the end of the frame, so ActiveLootEffect still runs on this
        // object afterwards.
        Remove();
        ActiveLootEffect();
    }

    protected virtual void Remove()
    {
        Destroy(gameObject);
    }
}
