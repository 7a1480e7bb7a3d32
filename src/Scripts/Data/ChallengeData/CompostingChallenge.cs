/*
 * Runs a blinded Summoner challenge in which each blinded basic attack fires a fly helper
 * projectile. About one in ten spawning enemies becomes an Infested elite, and each Infestation
 * ability gained has a quarter of its cooldown removed. ApplyLoadoutSettings caches the combat and
 * resources managers that SpawnHelper needs, so it has to run before any blinded attack fires.
 * ApplyRunSettings hooks enemy spawning and replaces the class's rare, epic, ability and legendary
 * pools for the run. The helper's speed and bob values are read from the enemy prefab named by
 * EnemyBasisReference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class CompostingChallenge : ChallengeData
{
    public override string ClassReference => typeof(SummonerClass).ToString();
    public override string IconReference => "Infestation";

    protected override Talent GenerateChallengeRewardTalent()
    {
        return new ScourgeTalent();
    }

    public override int MasteryCompletionRequirement { get => 10; }

    private const float INFESTED_CHANCE = 0.1f;
    private const float INFESTATION_COOLDOWN_REDUCTION = 0.25f;
    protected override List<string> GetPositiveLines()
    {
        List<string> list = base.GetPositiveLines();
        // Formats the second positive line with 25, which is INFESTATION_COOLDOWN_REDUCTION (0.25)
        // as a percentage. The base list must have at least two entries.
        list[1] = string.Format(list[1], 25f);
        return list;
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> list = base.GetNegativeLines();
        // 10 is INFESTED_CHANCE (0.1) as a percentage.
        list[0] = string.Format(list[0], 10f);
        return list;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            var abilities = new List<Ability>();
            abilities.Add(new InfestationAbility());
            return abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        runManager.CharacterSheet.IsBlinded = true;
        runManager.PlayerInstance.OnBlindedBasicAttackBegun.AddListener(OnBlindedBasicAttackBegun);
        // Both managers are first assigned here and are dereferenced in SpawnHelper.
        combatManager = Manager.Get<CombatManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
        runManager.OnAbilityGained.AddListener(OnAbilityGained);
    }

    private void OnAbilityGained(Ability ability)
    {
        if (!(ability is InfestationAbility infestation_ability))
            return;

        // Lowers the flat modifier by a quarter of the ability's cooldown, e.g. cooldown 8 gives
        // −2. It is applied again on every gain of an InfestationAbility.
        infestation_ability.FlatCooldownModifier -= infestation_ability.Cooldown * INFESTATION_COOLDOWN_REDUCTION;
    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        levelManager.OnEnemyAdded.AddListener(OnEnemyAdded);

        var player_class_run_data = runManager.CharacterClass.RunData;
        // Assigns new lists for this run rather than adding to the class's existing pools.
        player_class_run_data.RareTypes = new List<Type>() { typeof(MindRendTalent), typeof(TenaciousDemonsTalent), typeof(HornetsTalent), typeof(ContagionTalent), typeof(WorthySacrificeTalent), typeof(GraveSacrificeTalent), typeof(GraveyardShiftTalent), typeof(FrightfulMotivationTalent) };
        player_class_run_data.EpicTypes = new List<Type>() { typeof(TheOneRingTalent), typeof(RerollTalent), typeof(GhastlySacrificeTalent), typeof(AvericeTalent), typeof(PlagueTalent), typeof(DeathriteTalent), typeof(SoulAbsorptionTalent), typeof(TrueEndingTalent) };
        player_class_run_data.AbilityTypes = new List<Type>() { typeof(SummonGooglyAbility), typeof(SummonMegaBlobAbility), typeof(SummonQueenAbility), typeof(TheHordeAbility), typeof(CallOfTheHauntedAbility), typeof(PollutedContractAbility) };
        player_class_run_data.LegendaryTypes = new List<Type>() { typeof(SimulacrumTalent), typeof(EternalRestTalent), typeof(UnnaturalGrowthTalent), typeof(ScourgeTalent), typeof(SkeletonKeyTalent) };
    }

    private void OnEnemyAdded(Unit unit)
    {
        // Random.value lies in [0,1]; anything above 0.1 returns, so about 10% of added units
        // continue.
        if (Random.value > INFESTED_CHANCE)
            return;

        // Hard cast: every unit raised by OnEnemyAdded is expected to be an EnemyUnit.
        var enemy = ((EnemyUnit)unit);

        // Enemies that are already elite keep their existing trait.
        if (enemy.IsElite)
            return;

        enemy.SetToEliteTrait(EliteTraitType.Infested);
    }

    private void OnBlindedBasicAttackBegun(Direction direction, Vector3 position, bool from_ability, bool from_talent)
    {
        SpawnHelper(direction, position);
    }

    private CombatManager combatManager;
    private ResourcesManager resourcesManager;

    private const int HELPER_BASE_DAMAGE = 3;

    /// <summary>
    /// These three values are looked up from the basis enemy prefab on every read.
    /// </summary>
    public virtual float ProjectileSpeed { get => enemyBasis.BaseMovementSpeed; }
    public virtual float ProjectileBobSpeed { get => enemyBasis.BaseBobSpeed; }
    public virtual float ProjectileBobOffset { get => enemyBasis.BobOffset; }
    public virtual float ProjectileRange { get => 1000; }
    /// <summary>
    /// Base 3 plus the sheet's helper bonus, e.g. a bonus of 2 gives 5 damage.
    /// </summary>
    public virtual int Damage { get => (HELPER_BASE_DAMAGE) + runManager.CharacterSheet.BonusDamageOnAbilityHelpers; }
    public virtual float DirectionalRotationOffset { get => 0; }
    public virtual float HelperSize { get => 1; }
    protected virtual int BaseHits { get => 0; }
    /// <summary>
    /// Gives a fresh random offset between −0.25 and 0.25 on each read.
    /// </summary>
    public float HelperPositionOrthogonalOffset { get => UnityEngine.Random.Range(-0.25f, 0.25f); }
    private Helper helperToSpawn { get => resourcesManager.GetHelperPrefab(HelperToSpawnReference); }
    private EnemyUnit enemyBasis => levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyBasisReference);
    public virtual string HelperToSpawnReference => "FlyHelper";
    public virtual string EnemyBasisReference => nameof(Fly);

    protected virtual Helper SpawnHelper(Direction direction, Vector3 position)
    {
        // Returns null without firing when the combat manager's helper limit is reached.
        if (!combatManager.CanAddMoreHelpers())
            return null;

        // The helper prefab is fired as a projectile from the attack position, using the basis
        // enemy's speed and bob values, with no rotation toward the direction.
        var projectile = new FireProjectileExecution()
        {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = helperToSpawn.gameObject,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = position,
            Damage = Damage,
            Direction = direction,
        }.FireProjectile();

        // FireProjectile can give null, and the null is passed on to the caller.
        if (projectile == null)
            return null;

        var helper = projectile.GetComponent<Helper>();
        // BaseHits adds 0 here; the helper is flagged as coming from a talent rather than an
        // ability.
        helper.BaseHits += this.BaseHits;
        helper.EnemyBasis = this.enemyBasis;
        helper.SetSizeOverride(this.HelperSize);
        helper.IsAbility = false;
        helper.FromTalent = true;
        return helper;
    }
}
