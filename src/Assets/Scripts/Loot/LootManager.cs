/*
 * Tracks every pickup spawned in the world and turns enemy kills into experience gems and
 * luck-based gold coins. OnEnemyKilled is subscribed in Awake. It splits the kill's experience
 * into gems and rolls gold once per combo step. Most spawning goes through AddLootToLocation,
 * which enforces the per-frame and total caps, records each prefab ever spawned, colours the
 * instance and raises OnLootCreated. Update clears the static per-frame counter.
 * SetLootObjectCollected drops a pickup from the tracking lists and raises OnLootCollected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LootManager : Manager
{
    /// <summary>
    /// Excluded from Unity serialization, so listeners attach to the event created by this
    /// initializer. It is invoked with the prefab first and the spawned instance second.
    /// </summary>
    [System.NonSerialized]
    public UnityEvent<LootObject, LootObject> OnLootCreated = new UnityEvent<LootObject, LootObject>();

    [System.NonSerialized]
    public LootEvent OnLootCollected = new LootEvent();

    /// <summary>
    /// Every live instance spawned by this manager, including gems, sacks and epic candy; its Count
    /// feeds the 200-item total cap.
    /// </summary>
    public List<LootObject> LootObjects = new List<LootObject>();
    /// <summary>
    /// The gold coins within LootObjects, kept separately so the 50-coin cap can be checked without
    /// scanning every pickup.
    /// </summary>
    public List<GoldCoinLootObject> GoldCoinLootObjects = new List<GoldCoinLootObject>();
    /// <summary>
    /// Distinct prefabs, not instances, that AddLootToLocation has spawned at least once;
    /// AddRandomCollectedLootObjectToLocation draws from this list.
    /// </summary>
    public List<LootObject> CollectedLootPrefabs = new List<LootObject>();

    /// <summary>
    /// Static, so one count is shared by every LootManager. Only AddLootToLocation increments it,
    /// and Update resets it.
    /// </summary>
    public static int LootAddedThisFrame = 0;
    const int MAXIMUM_LOOT_PER_FRAME = 50;
    const int ABSOLUTE_MAXIMUM_LOOT = 200;

    [SerializeField] private ExperienceGrantingObject ExperienceGemPrefab;
    [SerializeField] private ExperienceGrantingObject ExperienceSackPrefab;
    [SerializeField] private ExperienceGrantingObject EpicCandyPrefab;
    [SerializeField] private HealingPotionLootObject HealingPotionPrefab;
    [SerializeField] private ColaBottleLootObject ColaBottlePrefab;
    [SerializeField] private CloverLootObject CandyCloverPrefab;
    [SerializeField] private ButtermintLootObject ButtermintPrefab;
    [SerializeField] private LiqouriceLootObject LiqouricePrefab;
    [SerializeField] private GumballLootObject CandyGumballPrefab;
    [SerializeField] private GummyBearLootObject GummyBearPrefab;
    [SerializeField] private BatteryLootObject BatteryPrefab;
    [SerializeField] private GoldCoinLootObject GoldPrefab;
    [SerializeField] private HourglassLootObject HourglassPrefab;
    [SerializeField] private SparkLootObject SparkPrefab;
    [SerializeField] private ChocolateLootObject ChocolatePrefab;
    [SerializeField] private TrophyLootObject TrophyPrefab;

    private LevelManager levelManager;
    private RunManager runManager;
    private ColourManager colourManager;

    const int MAXIMUM_GOLD_COINS = 50;
    const int MAXIMUM_GOLD_COINS_PER_SPAWN = 10;
    /// <summary>
    /// True while fewer than 50 items were added since the last reset and fewer than 200 are
    /// tracked in total. For example, 199 tracked items still allow one more.
    /// </summary>
    public bool CanAddMoreLootThisFrame
    {
        get
        {
            return LootAddedThisFrame < MAXIMUM_LOOT_PER_FRAME && LootObjects.Count < ABSOLUTE_MAXIMUM_LOOT;
        }
    }
    public int UniqueCollectedLootPrefabs
    {
        get
        {
            return CollectedLootPrefabs.Count;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        levelManager = Manager.Get<LevelManager>();
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
        runManager = Manager.Get<RunManager>();
        colourManager = Manager.Get<ColourManager>();
    }

    protected override void Update()
    {
        base.Update();

        // Resets the per-frame budget; anything added after this call in the same frame counts
        // toward the next budget.
        LootAddedThisFrame = 0;
    }

    /// <summary>
    /// Returns how many coins one roll yields: the whole part of Luck is guaranteed and the
    /// fraction is the chance of one more. Luck 2.3 gives 2, or 3 with a 30% chance. It returns 0
    /// whenever LuckGrantsGold is off.
    /// </summary>
    public int GetCountBasedOnLuck()
    {
        if (!runManager.CharacterSheet.LuckGrantsGold)
        {
            return 0;
        }

        int loops = Mathf.FloorToInt(runManager.CharacterSheet.Luck);
        float extra = runManager.CharacterSheet.Luck - loops;

        if (Random.value < extra)
        {
            loops++;
        }

        return loops;
    }

    public void OnEnemyKilled(Unit unit)
    {
        // Assumes the killed unit is an EnemyUnit; the cast throws for any other Unit.
        EnemyUnit enemy = (EnemyUnit)unit;
        // Scaled experience plus the flat bonus when that bonus is positive. A ratio of 1.5,
        // ExperienceValue 4 and flat 2 give 8.
        float xp_to_grant = runManager.GetExperienceBonusRatio() * enemy.ExperienceValue;

        if(enemy.FlatExperienceValue > 0)
        {
            xp_to_grant += enemy.FlatExperienceValue;
        }

        AddExperienceGemsToLocation(xp_to_grant, enemy.transform.position);

        // One gold roll per kill by default. A ComboValueOverride of 0 or more replaces it, so 0
        // means no gold at all.
        int loop_count = 1;

        if(enemy.ComboValueOverride >= 0)
        {
            loop_count = enemy.ComboValueOverride;
        }

        bool looted = false;
        int coins_spawned = 0;
        for(int i = 0; i < loop_count; i++)
        {
            int count = GetCountBasedOnLuck();

            for (int j = 0; j < count; j++)
            {
                // Past 50 coins on the ground, or 10 coins from this kill, each further coin
                // becomes one unit of the player's resource. With Luck 3 and a combo of 5, 15
                // coins are rolled: 10 spawn and 5 go straight to the resource.
                if(GoldCoinLootObjects.Count >= MAXIMUM_GOLD_COINS || coins_spawned >= MAXIMUM_GOLD_COINS_PER_SPAWN)
                {
                    runManager.PlayerInstance.Resource.ChangeCurrentResource(1);
                    looted = true;
                }
                else
                {
                    // If the frame cap is hit, AddLootToLocation pays the coin out as resource
                    // instead, but coins_spawned still counts it.
                    AddGoldCoinToLocation(enemy.transform.position);
                    looted = true;
                    coins_spawned++;
                }
            }
        }

        if (looted)
        {
            // Raised once per kill if at least one coin was spawned or converted, not once per
            // coin.
            runManager.OnPlayerLucked.Invoke();
        }
    }

    /// <summary>
    /// Stops tracking a pickup, which frees room under the coin and total caps before
    /// OnLootCollected listeners run.
    /// </summary>
    public void SetLootObjectCollected(LootObject loot_object)
    {
        LootObjects.Remove(loot_object);

        GoldCoinLootObject gold_coin_loot_object = loot_object as GoldCoinLootObject;
        if(gold_coin_loot_object != null)
        {
            GoldCoinLootObjects.Remove(gold_coin_loot_object);
        }

        OnLootCollected.Invoke(loot_object);
    }

    public void PullLootObjectsInstantly()
    {
        for (int i = 0; i < LootObjects.Count; i++)
        {
            LootObjects[i].BeginCollectInstantly();
        }
    }

    public void AddRandomCollectedLootObjectToLocation(Vector3 location)
    {
        // Nothing spawns until AddLootToLocation has recorded at least one prefab.
        if(CollectedLootPrefabs.Count <= 0)
        {
            return;
        }

        // Integer Random.Range excludes its upper bound, so every recorded index from 0 to Count −
        // 1 can be picked.
        AddLootToLocation(CollectedLootPrefabs[Random.Range(0, CollectedLootPrefabs.Count)], location);
    }

    public void AddRandomArcherLootObjectToLocation(Vector3 location)
    {
        // Each of the six prefabs is equally likely; the list is rebuilt on every call.
        List<LootObject> possible_loot = new List<LootObject>()
        {
            ExperienceSackPrefab,
            HealingPotionPrefab,
            CandyCloverPrefab,
            ButtermintPrefab,
            CandyGumballPrefab,
            BatteryPrefab,
        };

        AddLootToLocation(possible_loot[Random.Range(0, possible_loot.Count)], location);
    }

    public void AddRandomAlchemistLootObjectToLocation(Vector3 location)
    {
        List<LootObject> possible_loot = new List<LootObject>()
        {
            ExperienceSackPrefab,
            HealingPotionPrefab,
            ButtermintPrefab,
            ChocolatePrefab,
            SparkPrefab,
            GummyBearPrefab,
            HourglassPrefab,
        };

        AddLootToLocation(possible_loot[Random.Range(0, possible_loot.Count)], location);
    }

    public void AddExperienceSackToLocation(float experience_value, Vector3 location)
    {
        // Unlike AddLootToLocation, this skips the caps, the colour, the prefab record,
        // OnLootCreated and the frame counter; only LootObjects tracks the instance.
        ExperienceGrantingObject loot_instance = Instantiate(ExperienceSackPrefab);

        loot_instance.transform.position = location;
        loot_instance.SetExperienceToGrant(experience_value);

        LootObjects.Add(loot_instance);
    }

    public void AddEpicCandyToLocation(float experience_value, Vector3 location)
    {
        // Takes the same uncapped path as the experience sack, but uses the epic candy prefab.
        ExperienceGrantingObject loot_instance = Instantiate(EpicCandyPrefab);

        loot_instance.transform.position = location;
        loot_instance.SetExperienceToGrant(experience_value);

        LootObjects.Add(loot_instance);
    }

    public LootObject AddHealingPotionToLocation(Vector3 location)
    {
        return AddLootToLocation(HealingPotionPrefab, location);
    }

    public LootObject AddBatteryToLocation(Vector3 location)
    {
        return AddLootToLocation(BatteryPrefab, location);
    }

    public LootObject AddColaBottleToLocation(Vector3 location)
    {
        return AddLootToLocation(ColaBottlePrefab, location);
    }

    public LootObject AddCloverCandyToLocation(Vector3 location)
    {
        return AddLootToLocation(CandyCloverPrefab, location);
    }

    public LootObject AddHourglassToLocation(Vector3 location)
    {
        return AddLootToLocation(HourglassPrefab, location);
    }

    public LootObject AddSparkToLocation(Vector3 location)
    {
        return AddLootToLocation(SparkPrefab, location);
    }

    public LootObject AddChocolateToLocation(Vector3 location)
    {
        return AddLootToLocation(ChocolatePrefab, location);
    }

    public LootObject AddTrophyToLocation(Vector3 location)
    {
        return AddLootToLocation(TrophyPrefab, location);
    }

    public LootObject AddGoldCoinToLocation(Vector3 location)
    {
        return AddLootToLocation(GoldPrefab, location);
    }

    public LootObject AddGumballCandyToLocation(Vector3 location)
    {
        return AddLootToLocation(CandyGumballPrefab, location);
    }

    public LootObject AddGummyBearToLocation(Vector3 location)
    {
        return AddLootToLocation(GummyBearPrefab, location);
    }

    public LootObject AddButtermintCandyToLocation(Vector3 location)
    {
        return AddLootToLocation(ButtermintPrefab, location);
    }

    public LootObject AddLiqouriceCandyToLocation(Vector3 location)
    {
        return AddLootToLocation(LiqouricePrefab, location);
    }

    /// <summary>
    /// The shared spawn path. It returns null when the cap is reached, so every Add…ToLocation
    /// wrapper above can return null.
    /// </summary>
    public LootObject AddLootToLocation(LootObject loot_prefab, Vector3 location)
    {
        if (!CanAddMoreLootThisFrame)
        {
            // A capped gold coin is paid out as one resource unit; any other capped pickup is
            // simply not created.
            if(loot_prefab is GoldCoinLootObject)
            {
                runManager.PlayerInstance.Resource.ChangeCurrentResource(1);
            }
            return null;
        }

        // Recorded once per prefab reference at spawn time, so UniqueCollectedLootPrefabs counts
        // kinds spawned, not instances.
        if (!CollectedLootPrefabs.Contains(loot_prefab))
        {
            CollectedLootPrefabs.Add(loot_prefab);
        }

        LootObject loot_instance = Instantiate(loot_prefab);

        loot_instance.transform.position = location;

        loot_instance.SetColor(colourManager.GetGeneralAbilityColour());

        LootObjects.Add(loot_instance);

        GoldCoinLootObject gold_coin_loot_object = loot_instance as GoldCoinLootObject;
        if (gold_coin_loot_object != null)
        {
            GoldCoinLootObjects.Add(gold_coin_loot_object);
        }

        OnLootCreated.Invoke(loot_prefab, loot_instance);

        // This is the only method that advances the frame counter; gems, sacks and epic candy
        // never do.
        LootAddedThisFrame++;

        return loot_instance;
    }

    public void AddExperienceGemsToLocation(float experience_value, Vector3 location)
    {
        // One gem per quarter second between enemy spawns, capped at 15. An interval of 1 s gives
        // 4, 2.6 s gives 10.4, which rounds to 10, and 5 s gives 15.
        int gems_per_spawn = Mathf.RoundToInt(Mathf.Min(levelManager.TimeBetweenEnemySpawns / 0.25f, 15f));

        // With enemy VFX disabled, a single gem carries everything. The count is also capped at
        // the experience value and then truncated, so 2.5 experience with 4 gems allowed yields 2
        // gems.
        int gems_to_spawn = (int)Mathf.Min(SaveManager.GetEnemyVFXDisabled() ? 1 : gems_per_spawn, experience_value);

        // Over the cap, the experience goes straight to the run instead of spawning gems.
        if (!CanAddMoreLootThisFrame)
        {
            runManager.GainExperienceValue(experience_value);
            return;
        }

        // For example, 10 experience over 4 gems gives 2.5 per gem, so the gems together grant the
        // full amount.
        float final_xp_per_gem = experience_value / gems_to_spawn;

        // Gems don't advance LootAddedThisFrame, so one call may add up to 15 even when only one
        // slot remains.
        for (int i = 0; i < gems_to_spawn; i++)
        {
            ExperienceGrantingObject loot_instance = Instantiate(ExperienceGemPrefab);

            loot_instance.transform.position = location;

            loot_instance.SetExperienceToGrant(final_xp_per_gem);

            LootObjects.Add(loot_instance);
        }
    }
}
