/*
 * Base for abilities that summon friendly helpers modelled on an enemy prefab. Cast resolves
 * EnemyBasis by EnemyReference, runs the base cast, then queues EffectiveSummonCount minus one
 * further FireProjectile calls spaced by TimeBetweenSummons. Each FireProjectile checks the combat
 * manager's helper limit, spawns the helper prefab through ProjectileAbility, and configures it in
 * OnHelperSummoned, which subclasses extend. Health, damage and speed come from BaseHits, the
 * active character sheet and the enemy's movement values.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class SummonAbility : ProjectileAbility
{
    /// <summary>
    /// The enemy prefab whose movement and bob values the helpers copy. When null, it is filled in
    /// lazily from the level's enemy prefabs.
    /// </summary>
    public EnemyUnit EnemyBasis;
    protected const float BLOB_SPEED_MULTIPLIER = 1.5f;
    private const int BASE_HELPER_DAMAGE = 3;

    public abstract string HelperReference { get; }

    public Helper HelperPrefab => resourcesManager.GetHelperPrefab(HelperReference);

    public override string Description
    {
        get
        {
            string description = "Summon";
            if (EffectiveSummonCount == 1)
            {
                description = description + " a friendly " + DisplayReference;
            }
            else
            {
                description = description + " " + EffectiveSummonCount + " friendly " + DisplayReference + "s";
            }

            description = description + " with " + TotalHealth + " Health Points";
            return description;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // The localized text uses the enemy prefab's Name from ResourcesData, not
        // DisplayReference, so the two descriptions can name the helper differently.
        EnemyUnit enemyUnit = Manager.Get<ResourcesManager>().ResourcesData.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == EnemyReference);
        if (EffectiveSummonCount > 1)
        {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Summon-Description-Plural"), EffectiveSummonCount, enemyUnit.Name, TotalHealth);
        }

        return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Ability-Summon-Description-Singular"), enemyUnit.Name, TotalHealth);
    }

    public virtual string DisplayReference => EnemyReference;

    public virtual string EnemyReference => "Googly";
    public override GameObject ProjectilePrefab => HelperPrefab.gameObject;
    protected virtual int BaseHits => 1;
    public override bool RotateToDirection => false;

    /// <summary>
    /// The mean of the enemy's base movement speed and 0.5. For example, 1.5 gives (1.5 + 0.5) / 2
    /// = 1.0.
    /// </summary>
    public override float ProjectileSpeed => (EnemyBasis.BaseMovementSpeed + 0.5f) / 2f;

    public override float ProjectileBobSpeed => EnemyBasis.BaseBobSpeed;
    public override float ProjectileBobOffset => EnemyBasis.BobOffset;

    public virtual float HelperSize => 1f;

    /// <summary>
    /// Returns a new random value on each read, between -0.25 and EXPANDING_CAST_PROBABILITY, so
    /// each summon is shifted sideways differently.
    /// </summary>
    public float HelperPositionOrthogonalOffset => UnityEngine.Random.Range(-0.25f, EXPANDING_CAST_PROBABILITY);
    public override float ProjectileRange => 1000f;
    public virtual int BaseSummonCount => 1;
    /// <summary>
    /// Outside a run, this is just BaseSummonCount.
    /// </summary>
    public int EffectiveSummonCount =>
    BaseSummonCount + ((runManager != null) ? runManager.CharacterSheet.BonusHelpersFromAbilities : 0);
    public virtual float TimeBetweenSummons => 0.5f;

    public int TotalHealth
    {
        get
        {
            float totalHits = 0f;
            // Health is 5 per hit. Hits are BaseHits + bonusHits + 1, plus (BaseHits + 1) × the
            // run's ratio. For example, BaseHits 3, bonusHits 0 and ratio 0.5 give 4 + 2 = 6 hits,
            // which rounds to 30.
            totalHits += BaseHits + bonusHits + 1;
            if (runManager != null)
            {
                totalHits += (BaseHits + 1) * runManager.CharacterSheet.BonusHitsOnAbilityHelpersRatio;
            }

            return Mathf.RoundToInt(totalHits * 5f);
        }
    }

    protected virtual float CriticalStrikeChance => 0f;

    protected virtual int BaseBonusDamage => 0;

    public override int Damage => 3 + bonusDamage;

    /// <summary>
    /// In game, this reads the run's sheet. In any other state it reads the previously selected
    /// class, so menus show values for that class.
    /// </summary>
    private int bonusDamage => gameFlowManager.ActiveGameState switch
    {
        GameState.InGame => runManager.CharacterSheet.BonusDamageOnAbilityHelpers + BaseBonusDamage,
        _ => SaveManager.GetPreviouslySelectedClass().CharacterSheet.BonusDamageOnAbilityHelpers + BaseBonusDamage,
    };

    private int bonusHits => gameFlowManager.ActiveGameState switch
    {
        GameState.InGame => runManager.CharacterSheet.BonusHitsOnAbilityHelpers,
        _ => SaveManager.GetPreviouslySelectedClass().CharacterSheet.BonusHitsOnAbilityHelpers,
    };
    public override Vector2 FirePosition(Direction direction)
    {
        // The spawn point lies in front of the player at HelperSize along the direction, plus a
        // random sideways offset.
        Vector2 playerPosition = playerUnit.transform.position;
        Vector2 directionalOffset = InputManager.DirectionVectors[direction] * HelperSize;
        Vector2 orthogonalOffset = InputManager.OrthogonalVectors[direction] * HelperPositionOrthogonalOffset;
        return playerPosition + directionalOffset + orthogonalOffset;
    }

    protected override void Cast()
    {
        if (EnemyBasis == null)
        {
            EnemyBasis = levelManager.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == EnemyReference);
        }

        base.Cast();

        // With a count of 3 and spacing 0.5, extra summons fire at 0.5 s and 1.0 s. Each is aimed
        // at the input direction current when it fires.
        for (int i = 0; i < EffectiveSummonCount - 1; i++)
        {
            Manager.Get<GameEventsManager>().AddTimedEvent(TimeBetweenSummons * (i + 1)).OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event)
            {
                FireProjectile(inputManager.CurrentInputDirection);
            });
        }
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        // The helper limit is checked per summon, so a queued summon is dropped if the cap has
        // been reached by the time it fires.
        if (!combatManager.CanAddMoreHelpers())
        {
            return null;
        }

        // Also resolved here because FireProjectile can be reached without Cast, for example
        // through SummonGoodBoyAbility.ForceFireProjectile. ProjectileSpeed and the bob properties
        // read EnemyBasis.
        if (EnemyBasis == null)
        {
            EnemyBasis = levelManager.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == EnemyReference);
        }

        Bullet bullet = base.FireProjectile(direction);
        if (bullet == null)
        {
            return null;
        }

        bullet.CritChanceOverride = CriticalStrikeChance;
        Helper helper = bullet.GetComponent<Helper>();
        OnHelperSummoned(helper);
        helper.Tags.Add(EnemyReference);
        return bullet;
    }

    protected virtual void OnHelperSummoned(Helper helper)
    {
        // This adds to the helper prefab's own BaseHits rather than replacing it.
        helper.BaseHits += BaseHits;
        helper.EnemyBasis = EnemyBasis;
        helper.OwningAbility = this;
    }
}
