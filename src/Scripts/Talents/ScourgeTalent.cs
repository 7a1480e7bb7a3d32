/*
 * Legendary enemy-kill talent that, with a 25% chance per kill, launches a helper from the slain
 * enemy's position in the direction opposite to the one it was travelling. SpawnHelper takes speed
 * and bob values from the enemy prefab named by EnemyBasisReference and builds a
 * FireProjectileExecution with the helper prefab named by HelperToSpawnReference. It then tags the
 * resulting Helper. The virtual members let subclasses swap prefab, enemy basis, damage, size and
 * extra hits.
 */
using System.Linq;
using UnityEngine;

public class ScourgeTalent : OnEnemyKilledTalent
{
    public override string ReferenceName => "Scourge";
    public override string Description => "Enemies have a " + (ProcChance * 100.0f).ToString() + "% chance to spawn a fly helper on death" + StringUtility.FormatTextToReferenceStyle("No king rules forever, my son");
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override float ProcChance => 0.25f;
    public override int EffectiveEnemyKillsRequired => 1;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(CompostingChallenge);

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100.0f);
	}

	// Methods
	public override void ProcTalent()
	{
		base.ProcTalent();

		SpawnHelper();
	}

    // Properties
    public virtual float ProjectileSpeed => enemyBasis.BaseMovementSpeed;
    public virtual float ProjectileBobSpeed => enemyBasis.BaseBobSpeed;
    public virtual float ProjectileBobOffset => enemyBasis.BobOffset;
    public virtual float ProjectileRange => 1000.0f;
    public virtual int Damage => 5;
    public virtual float DirectionalRotationOffset => 0.0f;
    public virtual float HelperSize => 1.0f;
    protected virtual int BaseHits => 0;

    /// <summary>
    /// Each read returns a fresh random value between -0.25 and 0.25.
    /// </summary>
    public float HelperPositionOrthogonalOffset => Random.Range(-0.25f, 0.25f);
    private Helper helperToSpawn => resourcesManager.GetHelperPrefab(HelperToSpawnReference);
	private EnemyUnit enemyBasis => levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyBasisReference);
    public virtual string HelperToSpawnReference => "FlyHelper";
    public virtual string EnemyBasisReference => "Fly";

	// Methods
	protected virtual Helper SpawnHelper()
    {
        // When the combat manager's helper limit is reached, the method returns null and spawns
        // nothing.
        if(!combatManager.CanAddMoreHelpers())
        {
            return null;
        }

		// If the enemy was travelling one way when killed, the helper heads the opposite way.
		Direction fireDirection = InputManager.GetOppositeDirection(mostRecentEnemyKilled.CurrentTravelDirection);

        FireProjectileExecution execution = new FireProjectileExecution();
        execution.ProjectileRange = ProjectileRange;
		execution.ProjectileSpeed = ProjectileSpeed;
        execution.ProjectileBobSpeed = ProjectileBobSpeed;
        execution.ProjectileBobOffset = ProjectileBobOffset;
        execution.ProjectilePrefab = helperToSpawn.gameObject;
        execution.DirectionalRotationOffset = DirectionalRotationOffset;
        execution.RotateToDirection = false;
        execution.FirePosition = mostRecentEnemyKilled.transform.position;
        execution.Damage = Damage;
        execution.Direction = fireDirection;

        Bullet helperBullet = execution.FireProjectile();

		// FireProjectile can return null; then no helper setup happens and null is returned.
		if(helperBullet == null)
        {
            return null;
        }

		Helper helper = helperBullet.GetComponent<Helper>();

		// BaseHits is 0 here, so the helper keeps its prefab hit count unless a subclass overrides
		// it.
		helper.BaseHits += BaseHits;
        helper.EnemyBasis = enemyBasis;
        helper.SetSizeOverride(HelperSize);
        helper.IsAbility = false;

        helper.FromTalent = true;
        return helper;
	}
}
