/*
 * Runs a boss fight where tracked boss units split into two children when killed. The run does not
 * end on the first boss death. Each qualifying death of a tracked unit is counted: the 15th kills
 * all enemies and completes the run, and any other death spawns children one generation down, from
 * the Omegoo boss to Omegoos to Mega Blobs to Lil' Blobs. currentBossEnemies is the shared roster:
 * MarkEnemyAsBoss adds units, OnBossEnemyDied removes them, and both kill counting and the choice
 * of spawn direction read it. Regular spawns are weighted Mega Blob and Lil' Blob waves of four.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ThreatOmegooChallenge : BossFightChallengeData
{
    private const float TIME_BETWEEN_ENEMY_SPAWNS = 3f;
    private const int ENRAGED_WAVE_SIZE = 4;
    private const float ENRAGED_ELITE_CHANCE = 0.33f;
    private const float ENRAGED_ENEMY_SPEED = 0.5f;
    private const int ENEMIES_PER_SPLIT = 2;
    private const string MEGA_BLOB_REFERENCE = "Mega Blob";
    private const string LIL_BLOB_REFERENCE = "Lil' Blob";
    /// <summary>
    /// With two children per split, 1 + 2 + 4 + 8 = 15 kills covers the boss and three generations
    /// of splits.
    /// </summary>
    private const int BOSS_ENEMY_KILL_REQUIREMENTS = 15;
    /// <summary>
    /// Compared with == in OnEnemyKilled, so completion fires once, on exactly the 15th qualifying
    /// kill.
    /// </summary>
    private int bossEnemiesKilled;

    public override string ClassReference => "AlchemistClass";
    public override List<(Type, int)> AddedTalentTypes => new List<(Type, int)>
    {
        (typeof(HealthUpTalent), 6),
        (typeof(CooldownReductionTalent), 11),
        (typeof(AbilityPowerUpTalent), 15),
        (typeof(GummyBearCollectorTalent), 2),
        (typeof(PotionsTalent), 2),
        (typeof(InfernalSigilTalent), 2),
        (typeof(GlacialSigilTalent), 2),
        (typeof(ShockingSigilTalent), 1),
    };
    public override List<Ability> AddedAbilities => new List<Ability>
    {
        new PotionWaveAbility(),
        new PotionBoltAbility(),
        new PotionLanceAbility(),
        new PotionNovaAbility()
    };
    public override string IconReference => "SummonOmegoo";
    public override int MasteryCompletionRequirement => 25;

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new MaestroTalent();
    }
    public override string BossEnemyReference => "Omegoo";
    public override int BossEnemyHealthOverride => 850;
    public override float BossEnemyMovementSpeedOverride => 0.3f;
    protected override bool ScaleSpeedOnHealthRatio => false;
    public override float BossEnemyScaleOverride => 2.5f;
    public override float BossMaximumWeight => 4f;
    public override float BossEnemyAdditionalHeightOffset => 0.75f;
    public override Color BossOverrideColor => (Color.green + Color.black) / 2f;
    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.BaseTimeBetweenEnemySpawns = TIME_BETWEEN_ENEMY_SPAWNS;
        levelManager.MinEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.MaxEnemiesToSpawn = ENRAGED_WAVE_SIZE;
        levelManager.EnemyEliteProbability = ENRAGED_ELITE_CHANCE;
        levelManager.CurrentEnemyBonusSpeedRatio = ENRAGED_ENEMY_SPEED;
        // Weights 0.25 and 1 mean a Mega Blob is chosen for 0.25 / 1.25 = 20% of spawns, provided
        // both prefabs are found.
        levelManager.CurrentEnemies = new List<EnemySpawn>()
        {
            new EnemySpawn
            {
                Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == MEGA_BLOB_REFERENCE),
                ProbabilityWeight = 0.25f,
            },
            new EnemySpawn
            {
                Enemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == LIL_BLOB_REFERENCE),
                ProbabilityWeight = 1f,
            }
        };

        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }
    private void OnTalentLearnt(Talent talent)
    {
        // Change abilities to have useful ingredients
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Mageleaf;
        runManager.CharacterSheet.Abilities[1].SecondIngredient = HerbType.Bloodthistle;
        runManager.CharacterSheet.Abilities[2].SecondIngredient = HerbType.Cinderoot;
        runManager.CharacterSheet.Abilities[3].SecondIngredient = HerbType.Bubblebloom;

        for (int i = 0; i < runManager.CharacterSheet.AbilityList.Count; i++)
        {
            Ability a = runManager.CharacterSheet.AbilityList[i];
            if (a != null)
            {
                int increase_amount = a.EffectiveMaxCharges * 2;
                a.AbilitySpecificChargesAddition += increase_amount;
                a.GainCharges(increase_amount);
            }
        }
        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
    /// <summary>
    /// Only kills of tracked boss units that were not self-inflicted count. The Contains check
    /// needs the unit to still be in the roster, so it depends on OnBossEnemyDied not having
    /// removed it before this runs.
    /// </summary>
    private void OnEnemyKilled(Unit enemy)
    {
        EnemyUnit unit = enemy as EnemyUnit;
        if (unit == null)
        {
            return;
        }
        if (unit.DeathWasSelfInflicted)
        {
            return;
        }
        if (!currentBossEnemies.Contains(unit))
        {
            return;
        }
        bossEnemiesKilled++;
        if(bossEnemiesKilled == BOSS_ENEMY_KILL_REQUIREMENTS)
        {
            levelManager.KillAllEnemies();
            runManager.CompleteRun();
            return;
        }
        // Children avoid the dying unit's travel direction, and each child's chosen direction is
        // appended so the second child avoids the first child's direction.
        List<Direction> excluded_directions = new List<Direction> { unit.CurrentTravelDirection };

        if (enemy == bossEnemy)
        {
            for (int i = 0; i < ENEMIES_PER_SPLIT; i++)
            {
                CreateEnemyFromBoss(unit, excluded_directions, BossEnemyReference, out Direction direction);
                excluded_directions.Add(direction);
            }
        }
        else if (enemy is Omegoo)
        {
            for (int i = 0; i < ENEMIES_PER_SPLIT; i++)
            {
                CreateEnemyFromBoss(unit, excluded_directions, MEGA_BLOB_REFERENCE, out Direction direction);
                excluded_directions.Add(direction);
            }
        }
        else if(enemy is Blob)
        {
            for (int i = 0; i < ENEMIES_PER_SPLIT; i++)
            {
                CreateEnemyFromBoss(unit, excluded_directions, LIL_BLOB_REFERENCE, out Direction direction);
                excluded_directions.Add(direction);
            }
        }
    }
    /// <summary>
    /// Collects the distinct travel directions of live roster members. It returns null when all
    /// four are taken, so the caller falls back to its own exclusion list instead of leaving no
    /// direction to choose.
    /// </summary>
    private List<Direction> GetDirectionsToExcludeFromExistingBosses()
    {
        List<Direction> excluded_directions = new List<Direction>();
        for (int i = 0; i < currentBossEnemies.Count; i++)
        {
            EnemyUnit boss = currentBossEnemies[i];
            if (boss == null)
            {
                continue;
            }
            Direction direction = boss.CurrentTravelDirection;
            if (!excluded_directions.Contains(direction))
            {
                excluded_directions.Add(direction);
            }
        }

        if (excluded_directions.Count == 4)
        {
            return null;
        }
        return excluded_directions;
    }
    /// <summary>
    /// Spawns one child at a spawn point facing a random allowed direction, moves it onto the
    /// parent, and sets up its jump, stats and tracking. The directions of existing bosses replace
    /// the caller's list unless they cover all four directions.
    /// </summary>
    private EnemyUnit CreateEnemyFromBoss(EnemyUnit source, List<Direction> excluded_directions, string reference, out Direction chosen_direction)
    {
        EnemyUnit boss_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == reference);

        // Make boss enemies on opposite sides where possible
        List<Direction> preferred_excluded_directions = GetDirectionsToExcludeFromExistingBosses();
        if (preferred_excluded_directions != null)
        {
            excluded_directions = preferred_excluded_directions;
        }

        Direction random_direction = InputManager.GetRandomDirection(excluded_directions);
        chosen_direction = random_direction;
        Spawnpoint sp = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);

        EnemyUnit boss_enemy = levelManager.SpawnEnemyAtSpawnPoint(boss_prefab, sp);

        boss_enemy.ApplyRecolour(BossOverrideColor);
        // The enemy is spawned at a spawn point for its facing, then moved to the parent so it
        // visibly bursts out of the dying unit.
        boss_enemy.transform.position = source.transform.position;
        boss_enemy.IgnoreCollision = true;
        boss_enemy.SetParticleStatus(true);

        float jump_distance_min = 5.5f;
        float jump_distance_max = 5.5f;
        // Minimum and maximum are equal, so the distance is always 5.5. DOJump takes a world
        // position, so the child lands 5.5 units from the origin on the side opposite its chosen
        // direction.
        Vector3 jump_position = InputManager.DirectionVectors[InputManager.GetOppositeDirection(chosen_direction)] * UnityEngine.Random.Range(jump_distance_min, jump_distance_max);
        float jump_speed = UnityEngine.Random.Range(1f, 2f);
        // Collision stays off until this tween's onComplete, which runs after a random 1 to 2
        // seconds; the 720° spin lasts 1 second.
        Tween t = boss_enemy.transform.DOJump(jump_position, 1f, 1, jump_speed);
        boss_enemy.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.LocalAxisAdd);
        boss_enemy.SetMovementOverride(t);

        boss_enemy.ScaleOverride = boss_enemy.GetScale() * 1.5f;
        // Each generation has half its parent's maximum health and 1.35 times its hard speed
        // override; e.g. 850 becomes 425 for the first split.
        boss_enemy.MaxHealthPointsOverride = source.EffectiveMaxHealthPoints / 2;
        boss_enemy.HardMovementSpeedOverride = source.HardMovementSpeedOverride * 1.35f;
        boss_enemy.IsBoss = true;
        boss_enemy.IsSplitBoss = true;
        levelManager.OnBossAdded.Invoke(boss_enemy);
        boss_enemy.RefreshStats();
        boss_enemy.CollisionDamageOverride = BossEnemyCollisionDamage;

        t.onComplete += delegate ()
        {
            boss_enemy.IgnoreCollision = false;
            boss_enemy.UpdateDefaultPosition();
            boss_enemy.SetParticleStatus(false);
        };

        MarkEnemyAsBoss(boss_enemy);

        // Make mega blobs and lil blobs not split on their own
        if (boss_enemy is Blob boss_blob)
        {
            // Blob splitting is switched off so that splits come only from OnEnemyKilled and are
            // not spawned twice.
            boss_blob.BlobsToSpawnOverride = 0;
        }

        return boss_enemy;
    }
    /// <summary>
    /// The initial boss joins the roster and has its own blob spawning disabled, so it splits
    /// through the same kill handling as its children.
    /// </summary>
    protected override void ApplyBossBehaviour(EnemyUnit boss)
    {
        base.ApplyBossBehaviour(boss);
        MarkEnemyAsBoss(boss);
        (boss as Omegoo).BlobsToSpawnOverride = 0;
    }
    /// <summary>
    /// Empty override: the base reaction to the boss dying is replaced, leaving the outcome to kill
    /// counting in OnEnemyKilled.
    /// </summary>
    protected override void OnBossDied(Unit unit) { }

    private void MarkEnemyAsBoss(EnemyUnit boss)
    {
        currentBossEnemies.Add(boss);
        boss.OnUnitDied.AddListener(OnBossEnemyDied);
    }
    private void OnBossEnemyDied(Unit boss_unit)
    {
        EnemyUnit boss_enemy = boss_unit as EnemyUnit;
        if (boss_enemy == null)
        {
            return;
        }

        currentBossEnemies.Remove(boss_enemy);
    }
    /// <summary>
    /// Roster of live boss-tier units, including the initial boss and every split child, kept up to
    /// date by MarkEnemyAsBoss and OnBossEnemyDied.
    /// </summary>
    private List<EnemyUnit> currentBossEnemies = new List<EnemyUnit>();
}
