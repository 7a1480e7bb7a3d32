/*
 * Reacts to lifesteal through the base OnLifestealTalent. When the most recently lifestolen unit
 * is an enemy, it fires a shade helper as a projectile from that enemy's position, moving in the
 * player-to-enemy direction and so away from the player. The helper takes its speed and bob values
 * from the "Lil' Blob" enemy prefab and its animations from the lifestolen enemy, and it is tinted
 * dark and half transparent. Virtual members let subclasses change speed, damage, size and extra
 * hits.
 */
using System.Linq;
using UnityEngine;

public class ChangeOfHeartTalent : OnLifestealTalent
{
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Change of Heart";
    public override string Description => "Lifestealing from an enemy causes you to Summon a Shade of them in the same direction (5 HP | 5 Damage)";
    private Helper helperToSpawn => resourcesManager.GetHelperPrefab(HelperToSpawnReference);
    /// <summary>
    /// Looked up by reference name on every read. FirstOrDefault gives null if no prefab matches,
    /// and the Projectile properties below would then throw when they read from it.
    /// </summary>
    private EnemyUnit enemyBasis => levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyBasisReference);
    public string HelperToSpawnReference => "ShadeHelper";
    public string EnemyBasisReference => "Lil' Blob";
    /// <summary>
    /// Uses half the basis enemy's movement speed; for example, a base speed of 2 gives 1.
    /// </summary>
    public virtual float ProjectileSpeed => enemyBasis.BaseMovementSpeed * 0.5f;
    public virtual float ProjectileBobSpeed => enemyBasis.BaseBobSpeed;
    public virtual float ProjectileBobOffset => enemyBasis.BobOffset;
    public virtual float ProjectileRange => 100f * 10f;
    public virtual int Damage => 5;
    public virtual float DirectionalRotationOffset => 0f;
    public virtual float HelperSize => 1f;
    protected virtual int BaseHits => 0;
    protected override bool CanProc()
    {
        if (!base.CanProc()) return false;
        // Only EnemyUnit targets qualify, so lifesteal from any other kind of unit never reaches
        // ProcTalent.
        if (!(mostRecentLifestolenUnit is EnemyUnit)) return false;
        return true;
    }
    public override void ProcTalent()
    {
        base.ProcTalent();

        SpawnHelper();
    }

    protected virtual Helper SpawnHelper()
    {
        EnemyUnit enemy = mostRecentLifestolenUnit as EnemyUnit;

        // Each guard returns null without spawning anything: when the target is not an enemy, when
        // there is no Animator to copy, or when the combat manager's helper cap is reached.
        if (enemy == null) return null;
        if (mostRecentLifestolenUnit.Animator == null) return null;
        if (!Manager.Get<CombatManager>().CanAddMoreHelpers()) return null;

        Vector2 enemyPosition = mostRecentLifestolenUnit.transform.position;

        // The direction is snapped from the vector running from the player to the enemy, so the
        // shade travels outward past the enemy.
        Direction pulseDirection = InputManager.GetDirectionFromDirectionalVector((enemy.transform.position - runManager.PlayerInstance.transform.position));

        FireProjectileExecution fireProjectileExecution = new FireProjectileExecution();
        fireProjectileExecution.ProjectileRange = ProjectileRange;
        fireProjectileExecution.ProjectileSpeed = ProjectileSpeed;
        fireProjectileExecution.ProjectileBobSpeed = ProjectileBobSpeed;
        fireProjectileExecution.ProjectileBobOffset = ProjectileBobOffset;
        fireProjectileExecution.ProjectilePrefab = helperToSpawn.gameObject;
        fireProjectileExecution.DirectionalRotationOffset = DirectionalRotationOffset;
        fireProjectileExecution.RotateToDirection = false;
        fireProjectileExecution.FirePosition = enemyPosition;
        fireProjectileExecution.Damage = Damage;
        fireProjectileExecution.Direction = pulseDirection;
        Bullet fired = fireProjectileExecution.FireProjectile();
        // FireProjectile can return null, and in that case no helper is configured.
        if (fired == null) return null;

        Helper fromTalent = fired.GetComponent<Helper>();
        // BaseHits is added rather than assigned, so the default of 0 leaves the prefab's own hit
        // count unchanged.
        fromTalent.BaseHits += BaseHits;
        fromTalent.EnemyBasis = enemyBasis;
        fromTalent.SetSizeOverride(HelperSize);
        fromTalent.IsAbility = false;
        fromTalent.FromTalent = true;
        fromTalent.SetColor(new Color(.25f, .25f, .25f, .5f));
        // Reuses the lifestolen enemy's animator controller so the shade looks like that enemy.
        fromTalent.SetAnimationController(mostRecentLifestolenUnit.Animator.runtimeAnimatorController);
        return fromTalent;
    }
}
