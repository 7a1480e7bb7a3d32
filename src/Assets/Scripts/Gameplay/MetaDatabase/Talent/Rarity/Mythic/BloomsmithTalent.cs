/*
 * Spawns Snappy Plant attacks near the player when an ability use reaches ProcTalent. ProcTalent
 * checks three gates: combat in progress, the live plant count, and an 8% roll. SpawnPlant then
 * instantiates the prefab as a Bullet in a random direction, tuned to HitsToTake and Damage.
 * activePlants gains each spawned bullet and loses it on that bullet's destroyed event, which
 * keeps the cap in ProcTalent accurate. statisticsManager is fetched only in the in-game state,
 * and HitsToTake falls back to its base count without it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloomsmithTalent : OnAbilityUseTalent
{
    private const float BASE_PROC_CHANCE = 0.08f;
    private const float PROC_CHANCE_PER_TALENT_PACKAGE = 0f;

    private const float ABILITY_POWER_RATIO = 3f;

    private const int BASE_HITS_TO_TAKE = 3;
    private const int HITS_PER_TALENT_PACKAGE = 2;

    private const int MAXIMUM_PLANTS = 20;

    private StatisticsManager statisticsManager;

    public override string ReferenceName => "Regrowth";
    public override string Description => "Whenever you use a Potion Ability you have a " + (100f * procChance).ToString() + "% chance to create a Snappy Plant with " + (HitsToTake * 5).ToString() + " HP dealing " + Damage.ToString() + " damage (" + ABILITY_POWER_RATIO.ToString() + " x Ability Power). (HP increased by " + (5 * HITS_PER_TALENT_PACKAGE).ToString() + " per Talent Package Discovered)";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * procChance, HitsToTake * 5, Damage, ABILITY_POWER_RATIO, 5 * HITS_PER_TALENT_PACKAGE);
    }

    public override TalentRarity Rarity => TalentRarity.Mythic;
    protected override bool activateFromTalentUses => false;

    private float procChance
    {
        get
        {
            // PROC_CHANCE_PER_TALENT_PACKAGE is 0, so the result is 0.08 whether or not the
            // statistics manager is present.
            float increment = BASE_PROC_CHANCE;

            if (statisticsManager != null)
            {
                increment += PROC_CHANCE_PER_TALENT_PACKAGE;
            }

            return increment;
        }
    }

    public int Damage
    {
        get
        {
            if (runManager == null)
            {
                // Without a run manager the plain ratio, 3, is shown.
                return Mathf.RoundToInt(ABILITY_POWER_RATIO);
            }

            // Example: an Ability Power multiplier of 1.2 gives 3 x 1.2 = 3.6, rounded to 4.
            return Mathf.RoundToInt(ABILITY_POWER_RATIO * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }

    public int HitsToTake
    {
        get
        {
            // Each talent package discovered this run adds 2 hits. Two packages give 3 + 4 = 7
            // hits, which the descriptions show as 35 HP at 5 HP per hit.
            int hits = BASE_HITS_TO_TAKE;

            if (statisticsManager != null)
            {
                hits += statisticsManager.RunTalentPackageDiscoveries * HITS_PER_TALENT_PACKAGE;
            }

            return hits;
        }
    }

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);

        // Only the in-game state fetches the statistics manager, so in any other state HitsToTake
        // stays at its base value.
        if (game_state == GameState.InGame)
        {
            statisticsManager = Manager.Get<StatisticsManager>();
        }
    }

    public override void ProcTalent()
    {
        if (levelManager.CombatInProgress == false)
        {
            return;
        }

        // Only a count above MAXIMUM_PLANTS refuses a spawn, so a spawn with exactly 20 plants
        // alive still goes ahead.
        if (activePlants.Count > MAXIMUM_PLANTS)
        {
            return;
        }

        if (Random.value > procChance)
        {
            return;
        }

        // base.ProcTalent runs only after a plant has actually been spawned.
        SpawnPlant();

        base.ProcTalent();
    }

    private static GameObject SnappyPlantPrefab
    {
        get
        {
            return Manager.Get<ResourcesManager>().GetAbilityPrefab(SNAPPY_PLANT_PREFAB_REFERENCE);
        }
    }

    public const string SNAPPY_PLANT_PREFAB_REFERENCE = "SnappyPlant";

    /// <summary>
    /// Re-rolled on every read, so each plant lands 1.5 to 3.5 units along its direction.
    /// </summary>
    public static float PositionForwardOffset => Random.Range(1.5f, 3.5f);
    /// <summary>
    /// Likewise re-rolled on every read, shifting the plant up to 0.25 units to either side of its
    /// direction.
    /// </summary>
    public static float PositionOrthogonalOffset => Random.Range(-0.25f, 0.25f);

    List<Bullet> activePlants = new List<Bullet>();

    private Bullet SpawnPlant()
    {
        GameObject prefab = SnappyPlantPrefab;
        GameObject instantiated_gameobject = GameObject.Instantiate(prefab);
        Bullet bullet = instantiated_gameobject.AddComponent<Bullet>();

        Direction direction = InputManager.GetRandomDirection();
        // Scales the chosen direction's vector and its orthogonal vector by the two random
        // offsets, then adds both to the player's floored position.
        Vector3 position = runManager.PlayerFlooredPosition + (Vector3)(InputManager.DirectionVectors[direction] * PositionForwardOffset) + (Vector3)(InputManager.OrthogonalVectors[direction] * PositionOrthogonalOffset);

        bullet.Fire(direction, position, 10f, 0.00001f, 0);
        bullet.SetDieOnNightEnd();
        // Piercing is set to HitsToTake, the same count the descriptions turn into HP.
        bullet.SetPiercing(HitsToTake);
        // Passes the gap between Damage and the bullet's existing Damage as bonus. For example, 4
        // - 1 = 3 when the bullet starts at 1.
        bullet.SetBonusDamage(Damage - bullet.Damage);
        bullet.CanHitSameTargetMultipleTimes = true;
        bullet.KnockbackOverride = 0.5f;

        // East is the only direction flipped, which is done by negating the x scale.
        if (direction == Direction.East)
        {
            // Flip to face the other way
            bullet.transform.localScale = new Vector3(-bullet.transform.localScale.x, bullet.transform.localScale.y, bullet.transform.localScale.z);
        }

        // Without this subscription, destroyed plants would stay in activePlants and the cap would
        // block new spawns.
        bullet.OnAttackDestroyed.AddListener(OnAttackDestroyed);

        activePlants.Add(bullet);

        return bullet;
    }

    private void OnAttackDestroyed(Attack attack)
    {
        // Attacks that are not a Bullet are ignored. Removing a bullet that is not in the list
        // leaves it unchanged.
        Bullet bullet = attack as Bullet;

        if (bullet == null)
        {
            return;
        }

        activePlants.Remove(bullet);
    }
}
