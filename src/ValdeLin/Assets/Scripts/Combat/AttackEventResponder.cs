/*
 * Makes an attack object trigger the abstract Respond on a timer or at the start of night. For the
 * Delay type, Update counts from lastExecutionTime during a night, starts a shake warning partway
 * through, and responds once the delay passes. Each cycle rolls ActivationChance once; a failed
 * roll restarts the timer without shaking. Delay responders also respond when their attack is
 * destroyed, and without Repeat only the first response runs.
 */
using UnityEngine;
using DG.Tweening;

public abstract class AttackEventResponder : MonoBehaviour
{
    protected Attack targetAttack;
    public AttackEventType TargetEventType;
    public bool FirstEventIsInstant;

    public bool Repeat;
    public float BaseDelay = 3f;
    public float ActivationChance = 1.0f;
    public bool ShouldShake = true;
    public bool ModifiedByCalcium;
    public bool ModifiedByCooldownReduction;

    /// <summary>
    /// The shake starts at half the delay but at least one second before the response, e.g. a delay
    /// of 3 gives 1.5 and a delay of 1 gives 0.
    /// </summary>
    private float delayForShake => Mathf.Min(delayForRespond / 2.0f, delayForRespond - 1.0f);
    /// <summary>
    /// Cooldown reduction takes precedence over calcium; calcium halves the base delay, e.g. 3
    /// becomes 1.5.
    /// </summary>
    private float delayForRespond
    {
        get
        {
            if (ModifiedByCooldownReduction)
            {
                return BaseDelay * runManager.CharacterSheet.GetCooldownRatio();
            }
            else if (ModifiedByCalcium && runManager.CharacterSheet.HasCalcium)
            {
                return BaseDelay / 2.0f;
            }
            else
            {
                return BaseDelay;
            }
        }
    }

    private bool shaking;
    private bool responded;
    private bool respondThisActivationAttempt;
    private float lastExecutionTime;
    private RunManager runManager;
    private LevelManager levelManager;

    protected virtual void Start()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();

        targetAttack = GetComponent<Attack>();

        if (TargetEventType == AttackEventType.Delay) targetAttack.OnAttackDestroyed.AddListener(DoRespond);
        // Backdating by a full delay lets the first cycle respond as soon as a night frame finds
        // the threshold passed.
        lastExecutionTime = FirstEventIsInstant ? Time.time - delayForRespond : Time.time;

        levelManager.OnLevelPhaseEntered.AddListener(OnLevelPhaseEntered);

        respondThisActivationAttempt = Random.value < ActivationChance;
    }

    private void OnDestroy()
    {
        if (levelManager != null) levelManager.OnLevelPhaseEntered.RemoveListener(OnLevelPhaseEntered);
    }

    private void OnLevelPhaseEntered(LevelPhase level_phase)
    {
        if(level_phase == LevelPhase.NightInProgress)
        {
            if (TargetEventType == AttackEventType.StartOfNight)
            {
                // Shakes for the delay minus the shake delay and then responds, e.g. 1.5 seconds
                // with a delay of 3.
                targetAttack.transform.DOShakePosition(delayForRespond - delayForShake, 0.1f, 20).onComplete += () => { DoRespond(null); };
            }
        }
    }

    private Tween ApplyShakeTween() => targetAttack.transform.DOShakePosition(delayForRespond - delayForShake, 0.1f, 20);

    private void Update()
    {
        if (!levelManager.NightInProgress) return;

        if (TargetEventType == AttackEventType.Delay)
        {
            float timeSinceLastExecution = Time.time - lastExecutionTime;
            // Shakes at most once per cycle, and only when this cycle's roll succeeded.
            if (ShouldShake && timeSinceLastExecution > delayForShake && !shaking && respondThisActivationAttempt)
            {
                ApplyShakeTween();
                shaking = true;
            }

            if (timeSinceLastExecution > delayForRespond)
            {
                if (!respondThisActivationAttempt)
                {
                    lastExecutionTime = Time.time;
                    respondThisActivationAttempt = Random.value < ActivationChance;
                    return;
                }
                else DoRespond(null);
            }
        }
    }

    /// <summary>
    /// Resets the timer, the shake flag and the roll after each response; once a response has run
    /// without Repeat, later calls do nothing.
    /// </summary>
    private void DoRespond(Attack attack)
    {
        if (!responded || Repeat)
        {
            Respond();
            responded = true;
            shaking = false;

            lastExecutionTime = Time.time;
            respondThisActivationAttempt = Random.value < ActivationChance;
        }
    }

    protected abstract void Respond();
}
