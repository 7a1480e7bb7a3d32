/*
 * Counts enemy kills, and each time the count reaches the kill requirement, procs and spawns a
 * tagged rune near the enemy that died last. The first spawn hooks the combat manager's strike
 * event. Any attack that strikes a rune carrying this talent's tag sets off a nova that pulses
 * ExplosionsPerRune times, and the rune then dies unless a protection roll keeps it. Damage, kill
 * requirement and pulse count are read from the character sheet, with fixed fallbacks when there
 * is no run manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public abstract class SigilTalent : Talent
{
    private const int BASE_ABILITY_POWER_RATIO = 1;
    public const int DEFAULT_EXPLOSIONS_PER_RUNE = 2;

    private const float INTERNAL_COOLDOWN = 1f;
    private float lastProcTime = 0f;

    /// <summary>
    /// Makes sure the strike listener is added only once per talent instance, when the first rune
    /// is spawned.
    /// </summary>
    private bool attackStruckCallbackApplied = false;

    /// <summary>
    /// Counts down the kills left before the next rune, and is refilled from
    /// EffectiveEnemyKillRequirement on each proc.
    /// </summary>
    private int enemiesKillsRemaining = 0;

    protected virtual int abilityPowerRatio
    {
        get
        {
            float result = BASE_ABILITY_POWER_RATIO;

            if (runManager != null)
                result += runManager.CharacterSheet.BonusRuneDamageRatio;

            // Rounds up, so a bonus of 0.5 gives 1.5, which becomes 2.
            return Mathf.CeilToInt(result);
        }
    }

    protected virtual int baseEnemyKillRequirement	=> 15;

    protected virtual int EffectiveEnemyKillRequirement
    {
        get
        {
            if (runManager == null)
                return baseEnemyKillRequirement;

            // Mathf.RoundToInt rounds halves to even: 15 × 0.9 = 13.5 gives 14, and 15 × 0.8 gives
            // 12.
            return Mathf.RoundToInt(baseEnemyKillRequirement * runManager.CharacterSheet.SigilRequirementRatio);
        }
    }

    protected virtual int damage
    {
        get
        {
            if (runManager == null)
                return 0;

            // For example, a ratio of 2 with a multiplier of 1.5 gives 3; without a run manager
            // the description shows 0.
            return Mathf.RoundToInt(abilityPowerRatio * runManager.CharacterSheet.AbilityPowerMultiplier);
        }
    }
    
    public int ExplosionsPerRune
    {
        get
        {
            if (runManager == null)
                return 1;
            
            return runManager.CharacterSheet.ExplosionsPerRune;
        }
    }

    /// <summary>
    /// The tag tells this talent's runes apart from others on the shared strike event, as long as
    /// the prefab name and Index differ.
    /// </summary>
    private string GetRuneTag()	=> runePrefabReference + Index;

    protected virtual string runePrefabReference				=> "FieryRune";

    protected virtual string explosionPrefabReference			=> "FlameTrapNovaParticles";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        var gameplay_elements = new List<GameplayElement>();

        gameplay_elements.Add(new RuneGameplayElement());

        return gameplay_elements;
    }

    public override void Equip()
    {
        // The requirement is read here and again at each reset, so a changed ratio only takes
        // effect from the next cycle.
        enemiesKillsRemaining = EffectiveEnemyKillRequirement;

        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
    }

    public override void Unequip()
    {
        levelManager.OnEnemyKilled.RemoveListener(OnEnemyKilled);
    }

    private void OnEnemyKilled(Unit enemy)
    {
        var enemy_unit = enemy as EnemyUnit;

        if (enemy_unit == null)
            return;

        enemiesKillsRemaining--;

        // A requirement of 0 leaves the counter at -1 here, so every enemy kill spawns a rune.
        if (enemiesKillsRemaining > 0)
            return;

        enemiesKillsRemaining = EffectiveEnemyKillRequirement;

        ProcTalent();
        SpawnRuneForEnemy(enemy_unit);
    }

    protected virtual Bullet SpawnRuneForEnemy(EnemyUnit enemy_unit)
    {
        if (enemy_unit == null)
            return null;
    
        // Each axis gets an offset of 0.15 to 0.35 with a random sign, for example x = -0.2 and y
        // = 0.3, so the point is never closer than 0.15 on either axis.
        float distance_from_enemy_x = Random.Range(0.15f, 0.35f);
        float distance_from_enemy_y = Random.Range(0.15f, 0.35f);

        float sign_x = Random.value < 0.5f ? -1f : 1f;
        float sign_y = Random.value < 0.5f ? -1f : 1f;

        var location = enemy_unit.transform.position + new Vector3(distance_from_enemy_x * sign_x, distance_from_enemy_y * sign_y, 0f);

        var rune_bullet = SpawnRuneAtLocation(InputManager.GetOppositeDirection(enemy_unit.currentFaceDirection), location);

        if (rune_bullet == null)
            return null;

        if (enemy_unit != null)
            rune_bullet.StrikeSources.AddRange(enemy_unit.DamageSources);

        return rune_bullet;
    }

    public virtual Bullet SpawnRuneAtLocation(Direction direction, Vector2 location)
    {
        var rune = AlchemistClass.SpawnRuneRandomlyInDirection(direction, runePrefabReference);

        if (rune == null)
            return null;

        rune.Tags.Add(GetRuneTag());
        // The rune's lifetime covers the full pulse sequence, for example 2 seconds for two
        // pulses.
        rune.DeathTime = detonationDuration;

        if (!attackStruckCallbackApplied)
        {
            if (combatManager == null)
                combatManager = Manager.Get<CombatManager>();

            if (resourcesManager == null)
                resourcesManager = Manager.Get<ResourcesManager>();

            combatManager.OnAttackStruck.AddListener(OnAttackStruck);

            attackStruckCallbackApplied = true;
        }

        return rune;
    }

    private void OnAttackStruck(Attack rune, Attack attack)
    {
        if (!rune.Tags.Contains(GetRuneTag()))
            return;

        // The explosion is created before the protection roll, so a protected rune still
        // detonates.
        CreateExplosion(rune.transform.position);

        if (runManager == null)
            runManager = Manager.Get<RunManager>();

        // A chance of 0 never protects. A protected rune is flagged and is not killed here.
        if (Random.value < runManager.CharacterSheet.RuneProtectionChance)
        {
            combatManager.OnRuneProtected.Invoke();
            rune.HasBeenProtected = true;
            return;
        }

        rune.Die();
	}

    private float detonationDuration => TIME_BETWEEN_EXPLOSIONS * ExplosionsPerRune;

    public ParticleSystem GetNovaInstance()
    {
        return resourcesManager.GetParticleSystem(explosionPrefabReference, true);
    }

    private const float EXPLOSION_RADIUS			= 1f;
    private const float EXPLOSION_EXPANSION_TIME	= 0.5f;
    private const float TIME_BETWEEN_EXPLOSIONS		= 1f;

    private void CreateExplosion(Vector3 position)
    {
        // If either cap refuses, nothing explodes, but the caller still goes on to its protection
        // roll and Die.
        if (!CombatManager.CanAddMoreAttacksThisFrame)
            return;

        if (!combatManager.CanAddMoreNovas())
            return; 

        var nova = GetNovaInstance();

        int explosions_per_use = ExplosionsPerRune;

        // Unity only allows main.duration to change while the system is stopped, which is why the
        // order is Stop, edit, then Play.
        nova.Stop();

        var main = nova.main;
        main.duration += detonationDuration;

        nova.Play();

        var destroy_after = nova.GetComponent<DestroyAfterTIme>();

        if (destroy_after != null)
            destroy_after.TimeForDestruction = detonationDuration;

        var added_nova = nova.gameObject.AddComponent<Nova>();

        added_nova.OnUnitDamaged.AddListener(OnUnitHitByFrostNova);

        added_nova.KnockbackDisabled = true;
        // Because the nova is not marked as an ability, the ability-only checks in High Tide, Pin
        // Point and Top Prize skip these hits.
        added_nova.IsAbility = false;

        added_nova.Fire(position, EXPLOSION_RADIUS, EXPLOSION_EXPANSION_TIME, damage, explosions_per_use, TIME_BETWEEN_EXPLOSIONS);
    }

    private void OnUnitHitByFrostNova(Attack attack, Unit unit)
    {
        EnemyUnit enemy = unit as EnemyUnit;

        if (enemy != null)
        {
            OnEnemyHitByExplosion(enemy);
            return;
        }

        Debug.LogError("Trying to slow a non-enemy?");
	}

    /// <summary>
    /// A hook for subclasses; it does nothing here.
    /// </summary>
    protected virtual void OnEnemyHitByExplosion(EnemyUnit enemy) { }
}
