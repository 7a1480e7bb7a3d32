/*
 * Reskins a snail basic attack as a green, smaller Blobby Shell. When that shell is destroyed as a
 * Bullet, a Lil' Blob Helper is fired from its position in its travel direction. Which attacks
 * become shells is left to the SpecialShellsTalent base, using the 8% ProcChance. The spawned
 * Helper's speed and bob values come from the enemy prefab whose reference name matches
 * EnemyBasisReference. The virtual properties let subclasses swap the Helper, its stats and its
 * size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;


public class SlimeShellsTalent : SpecialShellsTalent
{
	/// <summary>
	/// An 8% chance, shown as 8 in the texts and used as ProcChance.
	/// </summary>
	const float BLOBBY_SMIDGE_CHANCE = 0.08f;
	private const string ANIMATOR_REFERENCE = "SmidgeBlobby";

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Slime Shells";

    public override string Description => $"Your Snails have a {BLOBBY_SMIDGE_CHANCE * 100}% chance to have a Blobby Shell that spawns a Lil' Blob Helper on death";

    public override float ProcChance => BLOBBY_SMIDGE_CHANCE;

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> elements = new List<GameplayElement>();

        elements.Add(new BlobsGameplayElement());

        return elements;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BLOBBY_SMIDGE_CHANCE * 100);
    }

    public override void OnBasicAttackFired(Attack attack)
	{
		if (attack is Helper helper)
		{
			// Registered on the converted shell itself, so only shells this talent reskinned spawn
			// a Helper when destroyed.
			helper.OnAttackDestroyed.AddListener(OnAttackDestroyed);
			helper.SetAnimationController(resourcesManager.GetAnimatorOverrideController(ANIMATOR_REFERENCE));
			helper.SetColor(Color.green);
			// Clearing the flag keeps the converted shell from being treated as a regular puppy
			// basic attack.
			helper.IsGhostPuppyBasicAttack = false;
			helper.OverrideOriginalScale(0.75f);
		}
		else
		{
			Debug.LogError("Trying to proc bomb helper talent on non-helper?");
		}
	}

	public void OnAttackDestroyed(Attack attack)
	{
		// Only a Bullet has the travel direction and transform needed to launch the new Helper, so
		// other attack types spawn nothing.
		if (!(attack is Bullet bullet))
		{
			return;
		}

		SpawnHelper(bullet);
	}

    public float HelperPositionOrthogonalOffset => Random.Range(-0.25f, 0.25f);

    /// <summary>
    /// Fetched from the resources manager on each access instead of being cached.
    /// </summary>
    Helper helperToSpawn => resourcesManager.GetHelperPrefab(HelperToSpawnReference);

    /// <summary>
    /// FirstOrDefault gives null when no enemy prefab has the reference name. The three projectile
    /// properties below and the EnemyBasis assignment read from this result, so a matching prefab
    /// has to exist.
    /// </summary>
    EnemyUnit enemyBasis => levelManager.AllEnemyPrefabs.FirstOrDefault(e => e.ReferenceName == EnemyBasisReference);

    virtual public string HelperToSpawnReference => "LilBlobHelper";

    virtual public string EnemyBasisReference => "Lil' Blob";

    virtual public float ProjectileSpeed => enemyBasis.BaseMovementSpeed;

    virtual public float ProjectileBobSpeed => enemyBasis.BaseBobSpeed;

    virtual public float ProjectileBobOffset => enemyBasis.BobOffset;

    /// <summary>
    /// A fixed range of 1000, independent of the enemy basis.
    /// </summary>
    virtual public float ProjectileRange => 1000;

    virtual public int Damage => 5;

    virtual public float DirectionalRotationOffset => 0;

    virtual public float HelperSize => 1f;

    /// <summary>
    /// Added to the Helper's existing hit count, so the default of 0 leaves it unchanged.
    /// </summary>
    virtual protected int BaseHits => 0;

    virtual protected Helper SpawnHelper(Bullet spawner)   
    {
        // Returns null without firing when the combat manager refuses more Helpers, so overriding
        // callers must handle a null result.
        if (!combatManager.CanAddMoreHelpers())
        {
            return null;
        }

        // The new Helper continues in the dead shell's direction from the shell's current
        // position.
        var direction = spawner.TravelDirection;

        Bullet bullet = new FireProjectileExecution()
        {
            ProjectileRange = ProjectileRange,
            ProjectileSpeed = ProjectileSpeed,
            ProjectileBobSpeed = ProjectileBobSpeed,
            ProjectileBobOffset = ProjectileBobOffset,
            ProjectilePrefab = helperToSpawn.gameObject,
            DirectionalRotationOffset = DirectionalRotationOffset,
            RotateToDirection = false,
            FirePosition = spawner.transform.position,
            Damage = Damage,
            Direction = direction,
        }.FireProjectile();


        // Firing can produce no bullet, and then there is no Helper to configure.
        if (bullet == null)
        {
            return null;
        }

        Helper helper = bullet.GetComponent<Helper>();
        helper.BaseHits += BaseHits;
        helper.EnemyBasis = enemyBasis;
        helper.SetSizeOverride(HelperSize);
        // Marked as not coming from an ability, so ability-only logic such as the cooldown refund
        // in TrueEndingTalent skips it.
        helper.IsAbility = false;
        helper.FromTalent = true;
        return helper;
    }
}
