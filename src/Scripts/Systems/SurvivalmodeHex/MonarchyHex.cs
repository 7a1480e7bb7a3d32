/*
 * Every ten seconds during combat, gives each living enemy one more hit of shield. It then spawns
 * a crowned, recoloured, oversized Googly enemy. The timed event re-arms itself before any checks.
 * The shield loop runs before the Googly spawn, so the new Googly is not in this tick's increment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class MonarchyHex : Hex
{
    /// <summary>
    /// Used as the interval between ticks and as the number shown in the description.
    /// </summary>
    private const float TIME_BETWEEN_GROWTHS = 10f;

    /// <summary>
    /// Fetched in Activate; it supplies the colour shared by the Googly and its crown.
    /// </summary>
    private ColourManager colorManager;
    private const string ENEMY_REFERENCE = "Googly";

    public override string Description => string.Format(base.Description, TIME_BETWEEN_GROWTHS);
    public override TalentRarity Rarity => TalentRarity.Mythic;
    public override string RepresentativeTalentIcon => "Monarchy";

    public override void Activate()
    {
        base.Activate();
        colorManager = Manager.Get<ColourManager>();
        GenerateNewTimedEvent();
    }
    
    /// <summary>
    /// Triggers whenever a timed event ends, shielding enemies and spawning a crowned enemy.
    /// </summary>
    /// <param name="timed_event"></param>
    private void OnTimedEventEnded(TimedEvent timed_event)
    {
        // Re-armed first, so early returns below do not stop later ticks.
        GenerateNewTimedEvent();

        if (!tg.CombatInProgress)
        {
            return;
        }
        
        if (waveModeManager.AllPacksHaveBeenSpawned())
        {
            return;
        }

        for (int i = 0; i < tg.LivingEnemyUnits.Count; i++)
        {
            EnemyUnit enemy_unit = tg.LivingEnemyUnits[i];

            // A negative override counts as unset, so -1 becomes 1, and an existing 1 becomes 2.
            if (enemy_unit.HitsToShieldOverride < 0)
            {
                enemy_unit.HitsToShieldOverride = 1;
            }
            else
            {
                enemy_unit.HitsToShieldOverride++;
            }

            // Called for every unit, so the new hit count takes effect immediately.
            enemy_unit.RefreshShield(true);
        }

        EnemyUnit googly_prefab = tg.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == ENEMY_REFERENCE);
        EnemyUnit googly = waveModeManager.CreateEnemyUnitInDirection(googly_prefab, InputManager.GetRandomDirection(), EliteTraitType.None);
        Color monarchy_color = colorManager.GetColour("Completion");
        googly.ApplyRecolour(monarchy_color);
        // Health, speed, scale and height overrides are all set before the RefreshStats call
        // below.
        googly.MaxHealthPointsOverride = 500;
        googly.HardMovementSpeedOverride = 0.35f;
        // A duration of 0 applies the doubled scale at once.
        googly.SetScaleMultiplier(2f, 0.0f);
        googly.AdditionalHeightOffset = 0.5f;
        googly.RefreshStats();
        // The tag keeps DeathsBreathHex from spawning skulls when this Googly dies.
        googly.AbilityTags.Add("Hex");
        
        GameObject crown_instance = UnityEngine.Object.Instantiate(resourcesManager.GetAbilityPrefab("Crown"));
        crown_instance.GetComponent<SpriteRenderer>().color = monarchy_color;
        // Parented to the Googly, so the crown follows it and goes away with it.
        crown_instance.transform.SetParent(googly.transform);
        // Sits 0.5 units above the unit's origin, matching the extra height offset.
        crown_instance.transform.localPosition = Vector3.up * 0.5f;
    }
    
    /// <summary>
    /// Adds a new timed event that handles the next ten seconds.
    /// </summary>
    private void GenerateNewTimedEvent()
    {
        gameEventsManager.AddTimedEvent(TIME_BETWEEN_GROWTHS).OnTimedEventEnded.AddListener(OnTimedEventEnded);
    }
}
