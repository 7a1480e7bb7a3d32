/*
 * Adds a wheel-of-fortune companion that spins on a repeating timer during combat and grants one
 * of six random rewards. Equip caches managers, starts the self-renewing timer, flags a companion,
 * attaches an animator to the companion parent, and creates the abilities some rewards fire. A
 * proc sets the wheel's spinning bool and shakes it, then resolves a reward. Coin and loot rewards
 * are staggered through short timed events that pop items out of the wheel and jump them near the
 * player. Ability rewards fire projectiles in every direction and tween them from the wheel to
 * their positions.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class WheelOfFortuneTalent : Talent
{

    private enum WheelOfFortuneReward
    {
        LotsOfCoins,
        PowderKegs,
        Dynamite,
        GhostGuns,
        LotsOfLoot,
        Skelebobs,
        Length
    }

    /// <summary>
    /// Length means no override. Any other value makes every spin give that reward.
    /// </summary>
    private WheelOfFortuneReward testReward = WheelOfFortuneReward.Length;

    private const float BASE_TIME_BETWEEN_SPINS = 11f;
    private const float TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE = 0.75f;
    private StatisticsManager statisticsManager;
    private EnvironmentManager environmentManager;
    private Animator wheelOfFortuneAnimator;
    private TimedEvent wheelOfFortuneTimedEvent;
    private LootManager lootManager;
    private ExcavateAbility excavateAbility;
    private PowderKegAbility powderKegAbility;
    private SummonSkelebobAbility summonSkelebobAbility;
    public override string ReferenceName
    {
        get
        {
            return "Wheel of Fortune";
        }
    }

    public override string Description
    {
        get
        {
            return "Permanently gain a Wheel Of Fortune that spins, generating powerful rewards every " + timeBetweenSpins + " seconds (reduced by " + TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE + " seconds per Talent Package Discovered)";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Mythic;
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenSpins, TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE);
    }

    /// <summary>
    /// The interval is 11 s minus 0.75 s per talent package discovered this run, so 4 discoveries
    /// give 8 s. Before the in-game statistics manager is cached, it stays at 11 s.
    /// </summary>
    private float timeBetweenSpins
    {
        get
        {

            float timeBetweenSpins = BASE_TIME_BETWEEN_SPINS;
            if (statisticsManager != null)
            {
                timeBetweenSpins -= TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE * statisticsManager.RunTalentPackageDiscoveries;
            }
            return timeBetweenSpins;
        }
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if (game_state == GameState.InGame)
        {
            // Cached only on entering InGame; until then the spin interval ignores discoveries.
            statisticsManager = Manager.Get<StatisticsManager>();
        }
    }

    public override void Equip()
    {
        environmentManager = Manager.Get<EnvironmentManager>();
        RefreshTimedEvent();

        runManager.CharacterSheet.HasCompanion = true;

        wheelOfFortuneAnimator = environmentManager.CompanionParent.gameObject.AddComponent<Animator>();
        // The rewards use this animator's transform as the spawn point for coins, loot and
        // projectiles, so Equip must run before any spin.
        wheelOfFortuneAnimator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController("WheelOfFortune");

        lootManager = Manager.Get<LootManager>();

        excavateAbility = new ExcavateAbility();
        powderKegAbility = new PowderKegAbility();
        summonSkelebobAbility = new SummonSkelebobAbility();
    }

    private void RefreshTimedEvent()
    {
        wheelOfFortuneTimedEvent = base.qn.AddTimedEvent(timeBetweenSpins);
        wheelOfFortuneTimedEvent.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnTimedEventComplete));
    }

    private void OnTimedEventComplete(TimedEvent timed_event)
    {
        // The next spin is scheduled before the combat check, so the timer chain continues between
        // fights while ticks outside combat do nothing.
        RefreshTimedEvent();

        if (!levelManager.CombatInProgress)
        {
            return;
        }

        ProcTalent();
    }

    private const string SPINNING_ANIMATION_TRIGGER = "Moving";

    private const float SUMMONING_ANIMATION_TIME = 0.5f;
    private const float SUMMONING_DELAY_TIME = 0.25f;

    public override void ProcTalent()
    {
        base.ProcTalent();

        CreateRandomBlobInRandomDirection();
    }

    private void CreateRandomBlobInRandomDirection()
    {
        wheelOfFortuneAnimator.SetBool(SPINNING_ANIMATION_TRIGGER, true);

        TimedEvent animation_timed_event = base.qn.AddTimedEvent(SUMMONING_ANIMATION_TIME);
        animation_timed_event.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnAnimationTimedEventEnded));

        TimedEvent check_summon_timed_event = base.qn.AddTimedEvent(SUMMONING_DELAY_TIME);
        animation_timed_event.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnSpinningTimedEventEnded));

        // The wheel shakes for the same 0.5 s as the spinning animation.
        wheelOfFortuneAnimator.transform.DOShakePosition(SUMMONING_ANIMATION_TIME, 0.05f, 15, 90f, false, true);
    }


    private void OnSpinningTimedEventEnded(TimedEvent timed_event)
    {
        // Integer Random.Range excludes Length, so without an override each of the six rewards has
        // a 1/6 chance.
        WheelOfFortuneReward chosenReward = (WheelOfFortuneReward)UnityEngine.Random.Range(0, (int)WheelOfFortuneReward.Length);

        if(testReward != WheelOfFortuneReward.Length)
        { 
            chosenReward = testReward;
        }

        switch (chosenReward)
        {
            case WheelOfFortuneReward.LotsOfCoins:
                GenerateLotsOfCoinsReward();
                break;
            case WheelOfFortuneReward.PowderKegs:
                GeneratePowderKegsReward();
                break;
            case WheelOfFortuneReward.Dynamite:
                GenerateDynamiteReward();
                break;
            case WheelOfFortuneReward.GhostGuns:
                GenerateGhostGunsReward();
                break;
            case WheelOfFortuneReward.LotsOfLoot:
                GenerateLotsOfLootReward();
                break;
            case WheelOfFortuneReward.Skelebobs:
                GenerateSkelebobsReward();
                break;
            default:
                return;
        }

    }

    private const int COINS_TO_ADD = 50;

    private void GenerateLotsOfCoinsReward()
    {
        // Coin events are spaced 0.02 s apart: coin 0 appears after 0 s and coin 49 after 0.98 s,
        // so the 50 coins stream out over about a second.
        float timing_offset = 0.02f;

        for (int i = 0; i < COINS_TO_ADD; i++)
        {
            float timing = timing_offset * i;

            TimedEvent coin_timed_event = base.qn.AddTimedEvent(timing);
            coin_timed_event.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnCreateCoinTimedEventEnded));
        }
    }

    private void OnCreateCoinTimedEventEnded(TimedEvent timed_event)
    {
        // Each coin appears at the wheel and then jumps toward the player.
        LootObject coin_loot = lootManager.AddGoldCoinToLocation(wheelOfFortuneAnimator.transform.position);
        JumpLootObjectToRandomPosition(coin_loot);
    }

    private void JumpLootObjectToRandomPosition(LootObject loot_object)
    {
        //Stop Movement
        loot_object.CancelMovement = true;

        Direction loot_direction = InputManager.GetRandomDirection();
        float jump_duration = UnityEngine.Random.Range(0.5f, 1f);

        Vector3 forward_offset = InputManager.DirectionVectors[loot_direction] * UnityEngine.Random.Range(1f, 4f);
        Vector3 orthogonal_offset = InputManager.OrthogonalVectors[loot_direction] * UnityEngine.Random.Range(-0.3f, 0.3f);
        // The target lies 1 to 4 units along a random direction from the player's floored
        // position, shifted up to 0.3 units sideways. For example, 2 units along a direction plus
        // 0.1 along its orthogonal.
        Vector3 final_crate_position = runManager.PlayerFlooredPosition + forward_offset + orthogonal_offset;

        loot_object.transform.DOJump(final_crate_position, jumpPower: 2f, numJumps: 1, duration: jump_duration);
    }

    private const int LOOT_OBJECTS_TO_ADD = 20;
    private void GenerateLotsOfLootReward()
    {
        // Twenty loot events 0.02 s apart span 0 to 0.38 s.
        float timing_offset = 0.02f;

        for (int i = 0; i < LOOT_OBJECTS_TO_ADD; i++)
        {
            float timing = timing_offset * i;

            TimedEvent loot_timed_event = base.qn.AddTimedEvent(timing);
            loot_timed_event.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnCreateLootTimedEventEnded));
        }
    }

    private void OnCreateLootTimedEventEnded(TimedEvent timed_event)
    {
        LootObject loot_object = null;

        // Range(0, 4) yields 0 to 3, which matches the four cases, so loot_object is always
        // assigned before the jump.
        int lootGiven = UnityEngine.Random.Range(0, 4);
        Vector3 transform_position = wheelOfFortuneAnimator.transform.position;
        switch (lootGiven)
        {
            case 0:
                loot_object = lootManager.AddButtermintCandyToLocation(transform_position);
                break;
            case 1:
                loot_object = lootManager.AddCloverCandyToLocation(transform_position);
                break;
            case 2:
                loot_object = lootManager.AddColaBottleToLocation(transform_position);
                break;
            case 3:
                loot_object = lootManager.AddHealingPotionToLocation(transform_position);
                break;
        }

        JumpLootObjectToRandomPosition(loot_object);
    }

    private const int GHOST_GUNS_TO_ADD = 4;
    private void GenerateSkelebobsReward()
    {
        GenerateAbilityObjectInAllDirections(summonSkelebobAbility, 0f);
    }

    private void GeneratePowderKegsReward()
    {
        
        // Three rings of kegs go out at 0.15, 0.5 and 0.85 along each direction, alternating 0.35
        // units to either side. The 0.75 constant passed as scale shrinks each keg to three
        // quarters of its size.
        GenerateAbilityObjectInAllDirections(powderKegAbility, 0.15f, -0.35f, TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE);
        GenerateAbilityObjectInAllDirections(powderKegAbility, 0.5f, 0.35f, TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE);
        GenerateAbilityObjectInAllDirections(powderKegAbility, 0.85f, -0.35f, TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE);
    }

    private void GenerateDynamiteReward()
    {
        GenerateAbilityObjectInAllDirections(excavateAbility, 0f);
    }

    private void GenerateGhostGunsReward()
    {
        // Creates a group of four ghost pistols facing the player's current input direction.
        BanditClass.CreateGhostPistolGroup(GHOST_GUNS_TO_ADD, Manager.Get<InputManager>().CurrentInputDirection);
    }


    private void GenerateAbilityObjectInAllDirections(ProjectileAbility projectile_ability, float offset, float orth_offset = 0f, float scale = 1f)
    {
        

        // Fires once for each Direction value below Direction.None, which relies on None following
        // every firing direction in the enum.
        for (int i = 0; i < (int)Direction.None; i++)
        {
            Bullet spawnedBullet = null;

            //Fire All Directions
            Direction checkDirection = (Direction)i;
            projectile_ability.ForceUseFromDirection(checkDirection);

            spawnedBullet = projectile_ability.MostRecentBullet;
            // Each bullet is frozen and non-colliding while it flies from the wheel; the jump's
            // onComplete restores both.
            spawnedBullet.StopMovement = true;

            spawnedBullet.ToggleCollision(false);

            // The destination is where the ability placed the bullet, plus offset along its
            // direction and orth_offset sideways; offset 0 keeps the ability's own spot.
            Vector3 position_offset = InputManager.DirectionVectors[checkDirection] * offset + InputManager.OrthogonalVectors[checkDirection] * orth_offset;
            Vector3 final_position = spawnedBullet.transform.position + position_offset;

            //For tween purpose
            spawnedBullet.transform.position = wheelOfFortuneAnimator.transform.position;
            // scale defaults to 1, which leaves size unchanged for every caller except the powder
            // kegs.
            spawnedBullet.transform.localScale *= scale;

            // Both bounds are the 0.75 constant, so every jump lasts 0.75 s while the spin lasts 1
            // s.
            float duration = UnityEngine.Random.Range(TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE, TIME_BETWEEN_SPINS_REDUCTION_PER_TALENT_PACKAGE);
            

            Tween tween = spawnedBullet.transform.DOJump(final_position, jumpPower: 1f, numJumps: 1, duration: duration);
            // The two extra turns are added to the bullet's current rotation, so it keeps its
            // fired facing when the spin ends.
            Tween spinTween = spawnedBullet.transform.DORotate(spawnedBullet.transform.rotation.eulerAngles + new Vector3(0f, 0f, 360f * 2f), duration: 1f, mode: RotateMode.FastBeyond360);
            tween.onComplete += () =>
            {
                spawnedBullet.StopMovement = false;
                spawnedBullet.ToggleCollision(true);
            };
        }
    }

    private void OnAnimationTimedEventEnded(TimedEvent timed_event)
    {
        // Clears the spinning bool that was set when the spin began.
        wheelOfFortuneAnimator.SetBool(SPINNING_ANIMATION_TRIGGER, false);
    }
}
