/*
 * Turns some extra shots from the rounds base into oversized gooball bullets. When a gooball hits
 * an enemy or is destroyed, it fires a helper projectile from the bullet's position in its travel
 * direction. Tags on each bullet carry the state: GOOBALL_TAG marks gooballs, and GOO_CREATED_TAG
 * stops the destroy path from spawning again for a bullet that already spawned. mostRecentBullet
 * must be set before SpawnHelper runs, because it reads its position and direction from that
 * bullet.
 */
using System.Linq;
using UnityEngine;

public class GooeyRoundsTalent : RoundsTalent
{
	public override TalentRarity Rarity => TalentRarity.Epic;
	public override string ReferenceName => "Gooey Rounds";
	public override string Description => "Your bullets have a " + Mathf.RoundToInt(ProcChance * 100).ToString() + "% chance be Gooballs that spawn a Lil' Blob that deals " + Damage.ToString() + " damage";
	public override float BaseProcChance => 0.15f;

	private const string GOOBALL_TAG = "Gooball";
	private const float GOOBALL_SCALE_UP = 8f;
	private const string GOOBALL_PREFAB_REFERENCE = "Gooball";
	public GameObject GooballPrefab => resourcesManager.GetAbilityPrefab(GOOBALL_PREFAB_REFERENCE);
	private Sprite gooballSprite;
	private Bullet mostRecentBullet;
	private const string GOO_CREATED_TAG = "GooCreated";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), Mathf.RoundToInt(ProcChance * 100), Damage);
	}

	public override void Equip()
	{
		base.Equip();
		// The sprite is cached once at equip so that each extra shot reuses it.
		gooballSprite = GooballPrefab.GetComponent<SpriteRenderer>().sprite;
		combatManager.OnAttackDestroyed.AddListener(OnBasicAttackDestroyed);
	}

	private void OnBasicAttackDestroyed(Attack attack)
	{
		if(!attack.Tags.Contains(GOOBALL_TAG))
			return;

		if(attack is not Bullet bullet)
			return;
		
		// Skips bullets whose hit already spawned a helper, so a hit followed by destruction
		// spawns only once.
		if(attack.Tags.Contains(GOO_CREATED_TAG))
			return;

		SpawnHelperForBullet(bullet);
	}

	public override void OnBasicAttackHit(Attack attack, Unit unit)
	{
		base.OnBasicAttackHit(attack, unit);
		
		if(!attack.Tags.Contains(GOOBALL_TAG))
			return;

		// Only hits on enemies spawn a helper on this path.
		if(unit is not EnemyUnit)
			return;

		if(attack is not Bullet bullet)
			return;

		SpawnHelperForBullet(bullet);
	}

	private void SpawnHelperForBullet(Bullet bullet)
	{
		mostRecentBullet = bullet;
		bullet.Tags.Add(GOO_CREATED_TAG);
		SpawnHelper();
	}

	protected override void ApplyExtraShot(Bullet bullet)
	{
		bullet.Tags.Add(GOOBALL_TAG);
		bullet.SetSprite(gooballSprite, -1f);
		// Scales by 8 relative to the bullet's current scale, and the collider size is set
		// separately to 0.12.
		bullet.transform.localScale *= GOOBALL_SCALE_UP;
		bullet.OverrideColliderSize(0.12f, false);
	}

	/// <summary>
	/// Projectile motion copies the enemy prefab chosen by EnemyBasisReference.
	/// </summary>
	public virtual float ProjectileSpeed => enemyBasis.BaseMovementSpeed;
	public virtual float ProjectileBobSpeed => enemyBasis.BaseBobSpeed;
	public virtual float ProjectileBobOffset => enemyBasis.BobOffset;
	public virtual float ProjectileRange => 1000;
	public virtual int Damage => 3;
	public virtual float DirectionalRotationOffset => 0;
	public virtual float HelperSize => 0.75f;
	protected virtual int BaseHits => 2;
	/// <summary>
	/// Each read returns a new random value between -0.25 and 0.25.
	/// </summary>
	public float HelperPositionOrthogonalOffset => Random.Range(-0.25f, 0.25f);

	private Helper helperToSpawn => resourcesManager.GetHelperPrefab(HelperToSpawnReference);
	/// <summary>
	/// Looked up by reference name on every read; FirstOrDefault yields null when no prefab
	/// matches.
	/// </summary>
	private EnemyUnit enemyBasis => levelManager.AllEnemyPrefabs.FirstOrDefault( e => e.ReferenceName == EnemyBasisReference);

	public virtual string HelperToSpawnReference => "LilBlobHelper";
	public virtual string EnemyBasisReference => "Lil' Blob";

	protected virtual Helper SpawnHelper()
	{
		// Returns null without firing when the helper limit is reached, and also returns null when
		// firing yields no bullet.
		if (!combatManager.CanAddMoreHelpers())
			return null;
		Direction direction = mostRecentBullet.TravelDirection;
		FireProjectileExecution projectile = new FireProjectileExecution()
		{
			ProjectileRange = ProjectileRange,
			ProjectileSpeed = ProjectileSpeed,
			ProjectileBobSpeed = ProjectileBobSpeed,
			ProjectileBobOffset = ProjectileBobOffset,
			ProjectilePrefab = helperToSpawn.gameObject,
			DirectionalRotationOffset = DirectionalRotationOffset,
			RotateToDirection = false,
			FirePosition = mostRecentBullet.transform.position,
			Damage = Damage,
			Direction = direction
		};
		Bullet bullet = projectile.FireProjectile();
		if(bullet == null)
			return null;

		Helper helper = bullet.GetComponent<Helper>();
		// Adds BaseHits to the prefab's own count, so a helper with 1 base hit ends up with 3.
		helper.BaseHits += BaseHits;
		helper.EnemyBasis = enemyBasis;
		helper.SetSizeOverride(HelperSize);
		helper.IsAbility = false;
		helper.FromTalent = true;
		return helper;
	}
}
