/*
 * Adds a companion ooze that, on a repeating timer, summons a random blob helper from a random
 * direction while combat is in progress. Equip starts the timer chain, flags a companion, attaches
 * an animator to the companion parent and creates the three summon abilities. Each timer expiry
 * schedules the next timer before checking combat, so the cycle keeps running between fights and
 * only procs during them. A proc animates and shakes the ooze, then moves the summoned helper onto
 * the ooze and jumps it back to where its ability placed it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CompanionOozeTalent : Talent
{
    private const float BASE_TIME_BETWEEN_BLOBS = 6f;
    private const float TIME_BETWEEN_BLOBS_REDUCTION_PER_TALENT_PACKAGE = 0.5f;
    private StatisticsManager statisticsManager;
    private EnvironmentManager environmentManager;
    private Animator companionOozeAnimator;
    private TimedEvent companionOozeTimedEvent;
    private SummonLilBlobAbility summonLilBlobAbility;
    private SummonMegaBlobAbility summonMegaBlobAbility;
    private SummonOmegooAbility summonOmegooAbility;
    public override string ReferenceName
    {
        get
        {
            return "Companion Ooze";
        }
    }

    public override string Description
    {
        get
        {
            return "Permanently gain a giant ooze that summons random blobs for you every " + timeBetweenBlobs + " seconds (reduced by " + TIME_BETWEEN_BLOBS_REDUCTION_PER_TALENT_PACKAGE + " seconds per Talent Package Discovered)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenBlobs, TIME_BETWEEN_BLOBS_REDUCTION_PER_TALENT_PACKAGE);
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new BlobsGameplayElement());

        return elements;
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Mythic;
        }
    }

    /// <summary>
    /// Starts from 6 s and subtracts 0.5 s per talent package discovered this run, so 4 discoveries
    /// give 6 - 2 = 4 s. Until the in-game statistics manager is cached, it returns the base 6 s.
    /// The value is read each time a timer is created, so a new discovery takes effect from the
    /// next cycle.
    /// </summary>
    private float timeBetweenBlobs
    {
        get
        {

            float timeBetweenSpins = BASE_TIME_BETWEEN_BLOBS;
            if (statisticsManager != null)
            {
                timeBetweenSpins -= TIME_BETWEEN_BLOBS_REDUCTION_PER_TALENT_PACKAGE * statisticsManager.RunTalentPackageDiscoveries;
            }
            return timeBetweenSpins;
        }
    }

    /// <summary>
    /// The statistics manager is cached only on entering the InGame state, and only after that does
    /// the interval include the per-package reduction.
    /// </summary>
    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if (game_state == GameState.InGame)
        {
            statisticsManager = Manager.Get<StatisticsManager>();
        }
    }

    private Color blobColour
    {
        get
        {
            return new Color(0.6f, 0.5f, 1f);
        }
    }

    public override void Equip()
    {
        environmentManager = Manager.Get<EnvironmentManager>();
        
        RefreshTimedEvent();

        runManager.CharacterSheet.HasCompanion = true;

        // CreateRandomBlobInRandomDirection and OnSummoningTimedEventEnded use this animator and
        // the abilities below without null checks, so Equip must run before any proc.
        companionOozeAnimator = environmentManager.CompanionParent.gameObject.AddComponent<Animator>();
        companionOozeAnimator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController("CompanionOoze");

        summonLilBlobAbility = new SummonLilBlobAbility();
        summonMegaBlobAbility = new SummonMegaBlobAbility();
        summonOmegooAbility = new SummonOmegooAbility();
    }

    private void RefreshTimedEvent()
    {
        // Each cycle creates a fresh timed event rather than restarting one, so this field always
        // refers to the latest cycle.
        companionOozeTimedEvent = base.qn.AddTimedEvent(timeBetweenBlobs);
        companionOozeTimedEvent.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnTimedEventComplete));
    }

    private void OnTimedEventComplete(TimedEvent timed_event)
    {
        // Rescheduling comes before the combat check; a tick outside combat is skipped without
        // breaking the chain.
        RefreshTimedEvent();

        if (!levelManager.CombatInProgress)
        {
            return;
        }

        ProcTalent();
    }

    private const string SUMMONING_ANIMATION_TRIGGER = "Moving";

    private const float SUMMONING_ANIMATION_TIME = 0.5f;
    private const float SUMMONING_DELAY_TIME = 0.25f;

    public override void ProcTalent()
    {
        base.ProcTalent();

        CreateRandomBlobInRandomDirection();
    }

    private void CreateRandomBlobInRandomDirection()
    {
        // The "Moving" bool stays set until OnAnimationTimedEventEnded clears it after
        // SUMMONING_ANIMATION_TIME.
        companionOozeAnimator.SetBool(SUMMONING_ANIMATION_TRIGGER, true);

        TimedEvent animation_timed_event = base.qn.AddTimedEvent(SUMMONING_ANIMATION_TIME);
        animation_timed_event.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnAnimationTimedEventEnded));

        TimedEvent check_summon_timed_event = base.qn.AddTimedEvent(SUMMONING_DELAY_TIME);
        animation_timed_event.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnSummoningTimedEventEnded));

        // The shake lasts the same 0.5 s as the animation and fades out as it ends.
        companionOozeAnimator.transform.DOShakePosition(SUMMONING_ANIMATION_TIME, 0.05f, 15, 90f, false, true);
    }


    private void OnSummoningTimedEventEnded(TimedEvent timed_event)
    {
        //Specific chance to Summon
        //1% Omegoo
        //39% MegaBlob
        //60% LilBlob

        float summonOddsRoll = UnityEngine.Random.value;

        Helper summoned_helper = null;

        //Directional Summons
        Direction direction_to_summon = InputManager.GetRandomDirection();

        if (summonOddsRoll < 0.01f)
        {
            summonOmegooAbility.ForceUseFromDirection(direction_to_summon);
            // The cast expects each ability's MostRecentBullet to be a Helper; anything else
            // throws InvalidCastException.
            summoned_helper = (Helper)summonOmegooAbility.MostRecentBullet;
        }
        else if (summonOddsRoll < 0.40f)
        {
            summonMegaBlobAbility.ForceUseFromDirection(direction_to_summon);
            summoned_helper = (Helper)summonMegaBlobAbility.MostRecentBullet;
        }
        else
        {
            summonLilBlobAbility.ForceUseFromDirection(direction_to_summon);
            summoned_helper = (Helper)summonLilBlobAbility.MostRecentBullet;
        }


        // While the helper flies from the ooze, it cannot move or collide; the jump's onComplete
        // restores both.
        summoned_helper.StopMovement = true;
        summoned_helper.ToggleCollision(false);

        // The spot the ability chose is saved before the helper is moved onto the ooze, and it
        // becomes the jump's destination.
        Vector3 final_position = summoned_helper.transform.position;

        //For tween purpose LOL
        summoned_helper.transform.position = companionOozeAnimator.transform.position;

        summoned_helper.SetMainColor(blobColour);

        // The jump takes a random 0.75 to 1 s, while the two-turn spin always takes 1 s. Collision
        // returns when the jump ends, not when the spin does.
        float duration = UnityEngine.Random.Range(0.75f, 1f);
        Tween tween = summoned_helper.transform.DOJump(final_position, jumpPower: 1f, numJumps: 1, duration: duration);
        Tween spinTween = summoned_helper.transform.DORotate(new Vector3(0f, 0f, 360f*2f), duration: 1f, mode: RotateMode.FastBeyond360);
        tween.onComplete += () =>
        {
            summoned_helper.StopMovement = false;
            summoned_helper.ToggleCollision(true);
        };
    }


    private void OnAnimationTimedEventEnded(TimedEvent timed_event)
    {
        companionOozeAnimator.SetBool(SUMMONING_ANIMATION_TRIGGER, false);
    }
}
