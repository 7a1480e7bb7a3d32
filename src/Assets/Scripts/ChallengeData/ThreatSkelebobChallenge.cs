/*
 * Defines an Archer boss fight against an enlarged, slow, grey Skelebob with 4500 health, in which
 * every enemy spawn is Skelebob and each hit on the boss throws out a bone pile. Each bone pile
 * spawns at a random spawnpoint, is moved onto the boss, and then jumps over 1 to 2 seconds to a
 * point 3.5 to 5.5 units out; it becomes either an elite or a grey recolour. The run completes
 * when a kill leaves no living enemies, and the base boss-death handling is replaced by an empty
 * override.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class ThreatSkelebobChallenge : BossFightChallengeData
{
    private const float ELITE_PROBABILITY = 0.5f;
    private const string BONE_PILE_REFERENCE = "Bone Pile";

    public override string ClassReference => "ArcherClass";
    /// <summary>
    /// Each tuple pairs a talent type with a count, e.g. 15 for Attack Speed Up.
    /// </summary>
    public override List<(System.Type, int)> AddedTalentTypes
    {
        get
        {
            List<(System.Type, int)> temp = new List<(System.Type, int)>();
            temp.Add((typeof(AttackSpeedUpTalent), 15));
            temp.Add((typeof(HealthUpTalent), 8));
            temp.Add((typeof(CritUpTalent), 10));
            temp.Add((typeof(DamageUpTalent), 5));
            temp.Add((typeof(RangeUpTalent), 12));
            temp.Add((typeof(KnockbackUpTalent), 10));
            temp.Add((typeof(InvokedWeaponTalent), 1));
            temp.Add((typeof(SparkQuiverTalent), 4));
            temp.Add((typeof(BlastPowderTalent), 4));
            temp.Add((typeof(EnchantedWeaponTalent), 2));
            temp.Add((typeof(EnergyCollectorTalent), 1));
            return temp;
        }
    }
    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> temp = new List<Ability>();
            temp.Add(new HailOfArrowsAbility());
            temp.Add(new QuickFireAbility());
            temp.Add(new BarrierAbility());
            temp.Add(new BandageAbility());
            return temp;
        }
    }
    public override string IconReference => "Averice";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new VeteranTalent();
    }

    public override string BossEnemyReference => "Skelebob";
    public override int BossEnemyHealthOverride => 4500;
    public override float BossEnemyMovementSpeedOverride => 0.25f;
    public override float BossEnemyScaleOverride => 4.0f;
    public override float BossMaximumWeight => 4.0f;
    public override float BossEnemyAdditionalHeightOffset => 1.55f;

    /// <summary>
    /// Dark grey, also used to recolour bone piles that do not become elite.
    /// </summary>
    public override Color BossOverrideColor => new Color(0.35f, 0.35f, 0.35f);
    public override int MasteryCompletionRequirement => 25;

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.CurrentEnemyBonusHealthRatio = 0.5f;
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);

        // Always spawn Skelebob
        levelManager.TestingEnemy = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BossEnemyReference);
    }

    private void OnEnemyKilled(Unit enemy)
    {
        // Any surviving enemy, including a bone pile or another Skelebob spawn, keeps the run
        // going.
        if(levelManager.LivingEnemyUnits.Count > 0)
        {
            return;
        }

        // Remaining enemies are cleared before the run is ended.
        levelManager.KillAllEnemies();
        runManager.CompleteRun(); // Don't go to next night/shop after completing
    }

    /// <summary>
    /// Left empty without calling base, so the base class's boss-death behaviour does not run; the
    /// run ends through OnEnemyKilled instead.
    /// </summary>
    protected override void OnBossDied(Unit unit)
    {
        
    }

    protected override void OnDamageTaken(Attack attack)
    {
        // The base handling runs first, before the bone pile is spawned.
        base.OnDamageTaken(attack);

        // Select all options except west
        EnemyUnit bone_pile_prefab = levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == BONE_PILE_REFERENCE);
        Direction random_direction = InputManager.GetRandomDirection(new List<Direction>() { Direction.West });
        Spawnpoint random_spawnpoint = levelManager.Spawnpoints.FirstOrDefault(s => s.FaceDirection == random_direction);
        // Spawned with no elite trait, so the roll below alone decides between an elite trait and
        // the recolour.
        EnemyUnit bone_pile_enemy = levelManager.SpawnEnemyAtSpawnPoint(bone_pile_prefab, random_spawnpoint, EliteTraitType.None); // Don't want skulls to be elites right now

        // Elite/Recolour
        if (Random.value < ELITE_PROBABILITY)
        {
            bone_pile_enemy.SetToRandomEliteTrait();
        }
        else
        {
            bone_pile_enemy.ApplyRecolour(BossOverrideColor);
        }

        // Temporarily change movement to a jump to boss
        bone_pile_enemy.transform.position = bossEnemy.transform.position;
        bone_pile_enemy.IgnoreCollision = true;
        bone_pile_enemy.SetParticleStatus(true);

        float min_distance = 3.5f;
        float max_distance = 5.5f;
        // The target is the direction vector opposite the spawnpoint's facing, scaled by 3.5 to
        // 5.5. For example, a spawnpoint facing North gives a target along South. The float
        // overload of Random.Range includes both ends.
        Vector3 target_position = InputManager.DirectionVectors[InputManager.GetOppositeDirection(random_direction)] * Random.Range(min_distance, max_distance);
        // The jump lasts 1 to 2 seconds. TIME_FOR_SHAKE_RATIO gets the same value, and
        // TimeForSpawnSkelebob gets half a second more.
        float time = Random.Range(1.0f, 2.0f);
        // The cast throws if the spawned bone pile is not a Skull.
        Skull skull = (Skull)bone_pile_enemy;
        skull.TIME_FOR_SHAKE_RATIO = time;
        skull.TimeForSpawnSkelebob = time + 0.5f;

        Tween tween = bone_pile_enemy.transform.DOJump(target_position, 1.0f, 1, time);
        // Two full turns over a fixed second, so the spin can finish before a longer jump lands.
        bone_pile_enemy.transform.DORotate(new Vector3(0.0f, 0.0f, 720.0f), 1.0f, RotateMode.FastBeyond360);
        // Collision and the particle state are restored only when the jump completes, and the
        // landing point becomes the default position.
        tween.onComplete += () =>
        {
            bone_pile_enemy.UpdateDefaultPosition();
            bone_pile_enemy.IgnoreCollision = false;
            bone_pile_enemy.SetParticleStatus(false);
        };
    }
}
