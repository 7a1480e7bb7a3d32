/*
 * Legendary talent that, every 5 seconds during combat, sends two Soul Serpent helper projectiles
 * in the player's aiming direction, which poison the enemies they hit. Equip caches the
 * InputManager and starts a self-renewing timed event. Each expiry schedules the next one and, if
 * combat is in progress, calls ProcTalent, which spawns the helpers 0.5 seconds apart. SpawnHelper
 * fires a projectile that takes its motion values from the enemy prefab named by
 * EnemyBasisReference and its prefab from HelperToSpawnReference. It then configures the resulting
 * Helper and routes its collisions to OnHelperHit.
 */
using System.Linq;

public class SpiritAnimalTalent : Talent {
    private const int SOUL_SERPENTS_TO_SPAWN = 2;
    private const float TIME_BETWEEN_HELPERS = 5f;
    private InputManager inputManager;
    public override string ReferenceName {
        get {
            return "Spirit Animal";
        }
    }

    public override string Description {
        get {
            // The literals 5f and 2 equal TIME_BETWEEN_HELPERS and SOUL_SERPENTS_TO_SPAWN, as do
            // the timer duration and the count of the spawn loop.
            return "Every " + 5f.ToString() + " seconds " + 2.ToString() + " Soul Serpent Helpers appear dealing " + this.helperDamage.ToString() + " damage (equal to your " + this.GameplayElementsToDisplay()[0].Name + " damage) and applying " + this.StatusEffectsToDisplay()[0].Name;
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), new object[] {
            5f,
            2,
            this.helperDamage,
            this.GameplayElementsToDisplay()[0].Name,
            this.StatusEffectsToDisplay()[0].Name
        });
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay() {
        return new System.Collections.Generic.List<GameplayElement> {
            new SoulflameGameplayElement()
        };
    }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay() {
        return new System.Collections.Generic.List<StatusEffect> {
            new PoisonedStatusEffect()
        };
    }

    private int helperDamage {
        get {
            // Without a run manager, the text shows 2; otherwise helpers deal the character
            // sheet's OrbitalDamage.
            if (runManager == null) {
                return 2;
            }
            return runManager.CharacterSheet.OrbitalDamage;
        }
    }

    public override void Equip() {
        this.inputManager = Manager.Get<InputManager>();
        this.CreateTimedEvent();
    }

    private void OnTimedEventEnded(TimedEvent timed_event) {
        // Rescheduling comes before the combat check, so the chain keeps running through
        // non-combat periods and simply skips those procs.
        this.CreateTimedEvent();
        if (!levelManager.CombatInProgress) {
            return;
        }
        this.ProcTalent();
    }

    private void CreateTimedEvent() {
        this.qn.AddTimedEvent(5f).OnTimedEventEnded.AddListener(new UnityEngine.Events.UnityAction<TimedEvent>(this.OnTimedEventEnded));
    }

    public virtual float ProjectileSpeed {
        get {
            return this.enemyBasis.BaseMovementSpeed;
        }
    }

    public virtual float ProjectileBobSpeed {
        get {
            return this.enemyBasis.BaseBobSpeed;
        }
    }

    public virtual float ProjectileBobOffset {
        get {
            return this.enemyBasis.BobOffset;
        }
    }

    public virtual float ProjectileRange {
        get {
            return 1000f;
        }
    }

    public virtual float DirectionalRotationOffset {
        get {
            return 0f;
        }
    }

    public virtual float HelperSize {
        get {
            return 0.75f;
        }
    }

    protected virtual int BaseHits {
        get {
            return 1;
        }
    }

    /// <summary>
    /// Returns a new random value between -0.25 and 0.25 on every read.
    /// </summary>
    public float HelperPositionOrthogonalOffset {
        get {
            return UnityEngine.Random.Range(-0.25f, 0.25f);
        }
    }

    private Helper helperToSpawn {
        get {
            return this.resourcesManager.GetHelperPrefab(this.HelperToSpawnReference);
        }
    }

    private EnemyUnit enemyBasis {
        get {
            // Searches AllEnemyPrefabs on every read and returns null if no prefab has that
            // ReferenceName. The three projectile properties and SpawnHelper all read it, so such
            // a prefab must exist.
            return this.levelManager.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == this.EnemyBasisReference);
        }
    }

    public string HelperToSpawnReference {
        get {
            return "SoulSerpentHelper";
        }
    }

    public string EnemyBasisReference {
        get {
            return "Googly";
        }
    }

    public override void ProcTalent() {
        base.ProcTalent();
        for (int i = 0; i < 2; i++) {
            // The delays are 0 seconds for i of 0 and 0.5 seconds for i of 1. Each spawn checks
            // the helper limit on its own, so one helper may spawn while the other does not.
            this.qn.AddTimedEvent(0.5f * (float)i).OnTimedEventEnded.AddListener(delegate (TimedEvent timed_event) {
                this.SpawnHelper();
            });
        }
    }

    protected virtual Helper SpawnHelper() {
        if (!combatManager.CanAddMoreHelpers()) {
            return null;
        }
        // An override direction, when set, takes priority over the current input direction. The
        // fire position is that direction's vector scaled by ProjectileOffset.
        Direction direction = (this.inputManager.OverrideDirection != Direction.None) ? this.inputManager.OverrideDirection : this.inputManager.CurrentInputDirection;
        UnityEngine.Vector3 a = InputManager.DirectionVectors[direction] * runManager.CharacterSheet.ProjectileOffset;
        Bullet bullet = new FireProjectileExecution {
            ProjectileRange = this.ProjectileRange,
            ProjectileSpeed = this.ProjectileSpeed,
            ProjectileBobSpeed = this.ProjectileBobSpeed,
            ProjectileBobOffset = this.ProjectileBobOffset,
            ProjectilePrefab = this.helperToSpawn.gameObject,
            DirectionalRotationOffset = this.DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = a,
            Damage = this.helperDamage,
            Direction = direction
        }.FireProjectile();
        if (bullet == null) {
            return null;
        }
        Helper component = bullet.GetComponent<Helper>();
        // Adds this talent's BaseHits of 1 to the helper's own value rather than replacing it.
        component.BaseHits += this.BaseHits;
        component.EnemyBasis = this.enemyBasis;
        component.SetSizeOverride(this.HelperSize);
        component.IsAbility = false;
        component.FromTalent = true;
        component.OnAttackCollided.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnHelperHit));
        component.SetGhostEffectEnabledState(true);
        return component;
    }

    private void OnHelperHit(Attack attack, Unit unit) {
        EnemyUnit enemyUnit = unit as EnemyUnit;
        // Only enemy units receive Poisoned, and any other unit hit is ignored.
        if (enemyUnit == null) {
            return;
        }
        enemyUnit.TryAddStatusEffect(new PoisonedStatusEffect());
    }
}
