/*
 * Spawns breakable supply crates on a repeating timer during combat and pays out a random reward
 * when one is destroyed. Equip starts the self-renewing timer, caches the loot manager, and
 * creates the meteor and good-boy abilities that two rewards fire. A proc creates a crate as a
 * nearly stationary Bullet, and OnSupplyCrateSpawned then drops it from 10 units above its landing
 * point over 2.5 s before making it strikable. Strikes shake the crate until TimesStruck reaches
 * three, then kill it. The destroyed listener drops experience gems plus one of six randomly
 * chosen rewards.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SupplyDropTalent : Talent
{
    private TimedEvent supplyDropTimedEvent;
    
    private const float BASE_TIME_BETWEEN_SUPPLY_DROPS = 7f;
    private const float REDUCTION_PER_TALENT_PACKAGE = 0.5f;
    private StatisticsManager statisticsManager;
    private LootManager lootManager;
    private MeteorAbility meteorAbility;
    private SummonGoodBoyAbility summonGoodBoyAbility;
    public override string ReferenceName
    {
        get
        {
            return "Supply Drop";
        }
    }

    public override string Description
    {
        get
        {
            return "Supply Crates appear every " + timeBetweenSupplyDrops + " seconds that can be destroyed for useful items (reduced by " + REDUCTION_PER_TALENT_PACKAGE + " seconds per Talent Package Discovered)";
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenSupplyDrops, REDUCTION_PER_TALENT_PACKAGE);
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Mythic;
        }
    }

    /// <summary>
    /// The interval is 7 s minus 0.5 s per talent package discovered this run, so 3 discoveries
    /// give 5.5 s. With no run manager, it returns the base 7 s.
    /// </summary>
    private float timeBetweenSupplyDrops
    {
        get
        {
            if (runManager == null)
            { 
                return BASE_TIME_BETWEEN_SUPPLY_DROPS;
            }
            return BASE_TIME_BETWEEN_SUPPLY_DROPS - REDUCTION_PER_TALENT_PACKAGE * statisticsManager.RunTalentPackageDiscoveries;
        }
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        if(game_state == GameState.InGame)
        {
            // Cached only on entering InGame; the interval getter reads this manager whenever a
            // run manager exists.
            statisticsManager = Manager.Get<StatisticsManager>();
        }
    }

    public override void Equip()
    {
        // The timer is started before lootManager and the abilities are assigned, and those fields
        // are only needed once a crate is destroyed.
        RefreshTimedEvent();

        lootManager = Manager.Get<LootManager>();

        meteorAbility = new MeteorAbility();
        summonGoodBoyAbility = new SummonGoodBoyAbility();
    }

    private void RefreshTimedEvent()
    {
        // Each cycle creates a new timed event whose completion schedules the next one.
        supplyDropTimedEvent = base.qn.AddTimedEvent(timeBetweenSupplyDrops);
        supplyDropTimedEvent.OnTimedEventEnded.AddListener(new UnityAction<TimedEvent>(OnTimedEventComplete));
    }

    private void OnTimedEventComplete(TimedEvent timed_event)
    {
        // Rescheduling before the combat check keeps the chain alive between fights; ticks outside
        // combat spawn nothing.
        RefreshTimedEvent();

        if (!levelManager.CombatInProgress)
        {
            return;
        }

        ProcTalent();
    }

    /// <summary>
    /// Length is not a reward. It is the count used as the exclusive upper bound when a reward is
    /// rolled, so any new crate type must be declared before it.
    /// </summary>
    private enum SupplyCrateType
    {
        ExperienceBoost,
        LootBonanza,
        HomingMissiles,
        Gravestones,
        Meteor,
        GoodBoy,
        Length
    }

    public const string PRISM_PREFAB_REFERENCE = "SupplyCrate";
    private const int HITS_PER_SUPPLY_CRATE = 3;
    /// <summary>
    /// Base experience amount; every use multiplies it by the run's experience bonus ratio.
    /// </summary>
    private const int EXPEIRENCE_VALUE = 6;
    private const SupplyCrateType TESTING_SUPPLY_CRATE_TYPE = SupplyCrateType.Length;

    public override void ProcTalent()
    {
        base.ProcTalent();

        SpawnSupplyCrateInRandomDirection();
    }

    private static GameObject PrismPrefab
    {
        get
        {
            // The prefab is looked up through the resources manager on every access rather than
            // cached.
            return Manager.Get<ResourcesManager>().GetAbilityPrefab(PRISM_PREFAB_REFERENCE);
        }
    }

    public static float PrismPositionForwardOffset
    {
        get
        {
            // Returns a new random value in [1.5, 3.5] on each read.
            return UnityEngine.Random.Range(1.5f, 3.5f);
        }
    }

    public static float PrismPositionOrthogonalOffset
    {
        get
        {
            return UnityEngine.Random.Range(-0.25f, 0.25f);
        }
    }

    public Bullet SpawnSupplyCrateInRandomDirection()
    {
        // Crates come only from the west or the east, each with probability one half.
        Direction direction = UnityEngine.Random.value < 0.5f ? Direction.West : Direction.East;
        return SpawnSupplyCrateAtOffset(direction);
    }

    public Bullet SpawnSupplyCrateAtOffset(Direction direction)
    {
        // Casting the player position to Vector2 and back sets z to 0 before the 1.5-unit offset
        // is added.
        Vector3 playerCrystalTargetPosition = (Vector2)Manager.Get<RunManager>().PlayerInstance.transform.position;
        Vector3 offsetVector = InputManager.DirectionVectors[direction] * 1.5f;
        Vector3 newPosition = playerCrystalTargetPosition + offsetVector;

        return SpawnSupplyCrate(direction, newPosition);
    }

    public Bullet SpawnSupplyCrate(Direction direction, Vector3 position)
    {
        CombatManager combat_manager = Manager.Get<CombatManager>();
        RunManager run_manager = Manager.Get<RunManager>();
        LevelManager level_manager = Manager.Get<LevelManager>();

        // Returns null without spawning when no combat is in progress, so callers of the public
        // spawn methods can receive null.
        if (!level_manager.CombatInProgress)
        {
            return null;
        }

        //Magic Numbers
        GameObject prism_object = GameObject.Instantiate(PrismPrefab);

        Bullet supply_crate = prism_object.AddComponent<Bullet>();
        supply_crate.Fire(direction, (Vector2)position, 10f, 0.00001f, 0);

        supply_crate.SetDieOnNightEnd();
        supply_crate.EnableMaxPiercing();
        supply_crate.KnockbackDisabled = true;

        // The destroyed listener is attached at spawn. The struck listener is attached only after
        // landing, in OnSupplyCrateSpawned.
        supply_crate.OnAttackDestroyed.AddListener(new UnityAction<Attack>(OnSupplyCrateDestroyed));

        // This step replaces the position given to Fire: the crate is moved relative to the
        // player's floored position and its travel direction.
        OnSupplyCrateSpawned(supply_crate);

        return supply_crate;
    }

    protected void OnSupplyCrateStruck(Attack supply_crate, Attack striker)
    {
        // Below HITS_PER_SUPPLY_CRATE strikes, the crate only shakes for 0.25 s. From the third
        // strike on, it dies, which leads to OnSupplyCrateDestroyed through the listener added at
        // spawn.
        if (supply_crate.TimesStruck < HITS_PER_SUPPLY_CRATE)
        {
            supply_crate.transform.DOShakePosition(0.25f, 0.1f, 20, 90f, false, true);
        }
        else
        {
            supply_crate.Die();
        }
    }

    protected void OnSupplyCrateSpawned(Bullet supply_crate)
    {
        // The crate lands 1.5 to 3.5 units ahead of the player's floored position along its travel
        // direction, and it starts 10 units straight above that point. For example, travelling
        // east with an offset of 2, it falls from 10 units up onto the spot 2 units east of the
        // player.
        float offset_forward = UnityEngine.Random.Range(1.5f, 3.5f);
        Vector3 forward_offset = InputManager.DirectionVectors[supply_crate.TravelDirection] * offset_forward;
        Vector3 up_offset = Vector3.up * 10f;

        Vector3 floored_player_position = runManager.PlayerFlooredPosition;
        Vector3 fall_initial_position = floored_player_position + forward_offset;
        Vector3 start_position = fall_initial_position + up_offset;

        supply_crate.transform.position = start_position;

        Tween fall_tween = supply_crate.transform.DOMove(fall_initial_position, 2.5f);
        // Particles are on only for the 2.5 s fall; the tween's completion turns them off.
        supply_crate.SetParticleStatus(true);

        fall_tween.onComplete += () =>
        {
            //Turn off smoke
            supply_crate.SetParticleStatus(false);

            UnityEngine.Object.Destroy(supply_crate.GetComponent<Animator>());
            

            // Striking is enabled only after landing, so a falling crate cannot be hit; basic
            // attacks, abilities and orbitals may all strike it.
            supply_crate.SetStrikable();
            supply_crate.OnAttackStruck.AddListener(new UnityAction<Attack, Attack>(OnSupplyCrateStruck));
            supply_crate.CanHaveBasicAttackStriker = true;
            supply_crate.CanHaveAbilityStriker = true;
            supply_crate.CanHaveOrbitalStriker = true;
        };

    }

    protected void OnSupplyCrateDestroyed(Attack supply_crate)
    {
        // Integer Random.Range excludes its maximum, so each of the six real types has a 1/6
        // chance.
        SupplyCrateType rewardType = (SupplyCrateType)UnityEngine.Random.Range(0, (int)SupplyCrateType.Length);

        // Every destroyed crate drops these gems in addition to its typed reward, worth 6 times
        // the bonus ratio; a ratio of 2 gives 12.
        lootManager.AddExperienceGemsToLocation(EXPEIRENCE_VALUE * runManager.GetExperienceBonusRatio(), supply_crate.transform.position);


        switch (rewardType)
        {
            case SupplyCrateType.ExperienceBoost:
                GrantExperienceBoostSupplyCrate(supply_crate);
                break;
            case SupplyCrateType.LootBonanza:
                GrantLootBonanzaSupplyCrate(supply_crate);
                break;
            case SupplyCrateType.HomingMissiles:
                GrantHomingMissilesSupplyCrate(supply_crate);
                break;
            case SupplyCrateType.Gravestones:
                GrantGravestonesSupplyCrate(supply_crate);
                break;
            case SupplyCrateType.Meteor:
                GrantMeteorSupplyCrate(supply_crate);
                break;
            case SupplyCrateType.GoodBoy:
                GrantGoodBoyCrate(supply_crate);
                break;
        };

    }

    private void GrantMeteorSupplyCrate(Attack supply_crate)
    {
        meteorAbility.SkipNextDrop = true;
        // SkipNextDrop is set before the forced use, and the new meteor is then moved onto the
        // crate. The "as Bullet" cast works because crates are created with a Bullet component in
        // SpawnSupplyCrate.
        meteorAbility.ForceUseFromDirection((supply_crate as Bullet).TravelDirection);

        meteorAbility.MostRecentBullet.transform.position = supply_crate.transform.position;
    }

    private void GrantGoodBoyCrate(Attack supply_crate)
    {
        summonGoodBoyAbility.ForceUseFromDirection((supply_crate as Bullet).TravelDirection);

        summonGoodBoyAbility.MostRecentBullet.transform.position = supply_crate.transform.position;
    }

    private void GrantExperienceBoostSupplyCrate(Attack supply_crate)
    {
        // Drops two experience sacks and two epic candies at the crate, each using the same 6
        // times bonus ratio amount.
        lootManager.AddExperienceSackToLocation(EXPEIRENCE_VALUE * runManager.GetExperienceBonusRatio(), supply_crate.transform.position);
        lootManager.AddExperienceSackToLocation(EXPEIRENCE_VALUE * runManager.GetExperienceBonusRatio(), supply_crate.transform.position);
        lootManager.AddEpicCandyToLocation(EXPEIRENCE_VALUE * runManager.GetExperienceBonusRatio(), supply_crate.transform.position);
        lootManager.AddEpicCandyToLocation(EXPEIRENCE_VALUE * runManager.GetExperienceBonusRatio(), supply_crate.transform.position);
    }

    private void GrantLootBonanzaSupplyCrate(Attack supply_crate)
    {
        // One loot kind is rolled from 0 to 6 (7 is excluded), and that same kind is dropped six
        // times; a roll of 3 gives six cola bottles.
        int loot_to_grant = UnityEngine.Random.Range(0, 7);
        

        for(int i = 0; i < 6; i++)
        {
            switch(loot_to_grant)
            {
                case 0:
                    lootManager.AddBatteryToLocation(supply_crate.transform.position);
                    break;
                case 1:
                    lootManager.AddButtermintCandyToLocation(supply_crate.transform.position);
                    break;
                case 2:
                    lootManager.AddCloverCandyToLocation(supply_crate.transform.position);
                    break;
                case 3:
                    lootManager.AddColaBottleToLocation(supply_crate.transform.position);
                    break;
                case 4:
                    lootManager.AddGumballCandyToLocation(supply_crate.transform.position);
                    break;
                case 5:
                    lootManager.AddHealingPotionToLocation(supply_crate.transform.position);
                    break;
                case 6:
                    lootManager.AddLiqouriceCandyToLocation(supply_crate.transform.position);
                    break;
            }
        }
    }

    private void GrantHomingMissilesSupplyCrate(Attack supply_crate)
    {
        Bullet supply_bullet = supply_crate as Bullet;

        for (int i = 0; i < 10; i++)
        {
            // Each missile starts at the crate shifted by up to 0.75 units horizontally and 0.5
            // units vertically, and all of them take the crate's travel direction.
            Vector3 missile_offset_position = new Vector2(UnityEngine.Random.Range(-0.75f, 0.75f), UnityEngine.Random.Range(-0.5f, 0.5f));

            ArcherClass.SpawnHomingMissileInDirection(supply_bullet.TravelDirection, supply_bullet.transform.position + missile_offset_position);
        }
    }

    private void GrantGravestonesSupplyCrate(Attack supply_crate)
    {
        Bullet supply_bullet = supply_crate as Bullet;

        for (int i = 0; i < 5; i++)
        {
            // Uses the same scatter as the missiles, but spawns five gravestones in the crate's
            // travel direction.
            Vector3 bullet_offset_position = new Vector2(UnityEngine.Random.Range(-0.75f, 0.75f), UnityEngine.Random.Range(-0.5f, 0.5f));

            SummonerClass.SpawnGravestone(supply_bullet.TravelDirection, supply_bullet.transform.position + bullet_offset_position);
        }
    }
}
