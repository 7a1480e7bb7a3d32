/*
 * Defines rare enemy packs. Each pack builds its list of wave participants in
 * GenerateWaveParticipents; a participant holds an enemy reference, spawn time offset, travel
 * direction, height offset and elite trait. Several packs also change each spawned unit in an
 * OnEnemySpawned override that calls the base first. CapEnemyPack picks random prefabs of one
 * challenge level and adds bonus health, and MetalCapPack and WingCapPack change its trait and
 * icon. RepligooPack keeps the spawned blob and the time of its last split in fields, which its
 * damage listener reads across calls.
 */
using System.Linq;
using DG.Tweening;

/// <summary>
/// Cap pack with the Metallic trait at Easy level. Its generation matches the base algorithm, and
/// the 1.5 bonus health comes from the inherited OnEnemySpawned.
/// </summary>
public class MetalCapPack : CapEnemyPack
{
	private const float TIME_BETWEEN_SPAWNS = 1f;

	public override string Description
	{
		get
		{
			// Fills the placeholder in the base description with the spawn count, which is 6 here.
			return string.Format(base.Description, EnemiesToSpawn);
		}
	}

	public override string RepresentativeTalentIcon => "SturdySteel";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override EliteTraitType EliteTraitType => EliteTraitType.Metallic;

	public override EnemyChallengeLevel EnemyChallengeLevel => EnemyChallengeLevel.Easy;

	protected override int EnemiesToSpawn => 6;

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		// Only prefabs whose ChallengeLevel equals this pack's level are candidates. If none
		// match, Random.Range(0, 0) returns 0 and the index lookup throws.
		System.Collections.Generic.List<EnemyUnit> eligibleEnemies = levelManager.AllEnemyPrefabs.Where((EnemyUnit e) => e.ChallengeLevel == EnemyChallengeLevel).ToList();
		
		Direction previousDirection = Direction.None;
		for (int i = 0; i < EnemiesToSpawn; i++)
		{
			System.Collections.Generic.List<Direction> excludedDirections = new System.Collections.Generic.List<Direction>
			{
				previousDirection
			};
			// The exclusion list holds only the previous pick, which is Direction.None on the
			// first pass.
			Direction randomDirection = InputManager.GetRandomDirection(excludedDirections);

			
			// Enemy i spawns i seconds in, so six enemies arrive at 0, 1, 2, 3, 4 and 5 seconds.
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = eligibleEnemies[UnityEngine.Random.Range(0, eligibleEnemies.Count)].ReferenceName,
				SpawnTimeOffset = 1f * (float)i,
				TravelDirection = randomDirection,
				HeightOffset = 0f,
				EliteTrait = EliteTraitType
			});
			previousDirection = randomDirection;
		}

		return participents;
	}
}

/// <summary>
/// Base class for cap packs. Subclasses override the trait, challenge level or count, and every
/// unit the pack spawns gets a 1.5 bonus health ratio.
/// </summary>
public abstract class CapEnemyPack : EnemyPack
{
	private const float TIME_BETWEEN_SPAWNS = 1f;

	public override TalentRarity Rarity => TalentRarity.Rare;

	public virtual EliteTraitType EliteTraitType => EliteTraitType.Metallic;

	public virtual EnemyChallengeLevel EnemyChallengeLevel => EnemyChallengeLevel.Easy;

	protected override bool RequiresAdditionalPacks => true;

	protected virtual int EnemiesToSpawn => 6;

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		// Filters by the virtual EnemyChallengeLevel, so a subclass override changes the candidate
		// pool. An empty pool makes the index lookup throw.
		System.Collections.Generic.List<EnemyUnit> eligibleEnemies = levelManager.AllEnemyPrefabs.Where((EnemyUnit e) => e.ChallengeLevel == EnemyChallengeLevel).ToList();
		
		Direction previousDirection = Direction.None;
		for (int i = 0; i < EnemiesToSpawn; i++)
		{
			System.Collections.Generic.List<Direction> excludedDirections = new System.Collections.Generic.List<Direction>
			{
				previousDirection
			};
			// Only the previous pick is excluded; on the first pass that is Direction.None.
			Direction randomDirection = InputManager.GetRandomDirection(excludedDirections);

			
			// Random.Range with ints excludes its upper bound, so the drawn index runs from 0 to
			// Count - 1. Offsets step by 1 second per enemy.
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = eligibleEnemies[UnityEngine.Random.Range(0, eligibleEnemies.Count)].ReferenceName,
				SpawnTimeOffset = 1f * (float)i,
				TravelDirection = randomDirection,
				HeightOffset = 0f,
				EliteTrait = EliteTraitType
			});
			previousDirection = randomDirection;
		}

		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		// Applied to each unit this pack spawns, after the base handling.
		enemy.SetBonusHealthRatio(1.5f, true);
	}
}

/// <summary>
/// Sends two Gulfs. The first travels North or South at 0 s and the second travels East or West at
/// 3 s, each chosen by a coin flip.
/// </summary>
public class MolinPack : EnemyPack
{
	private const int GULFS_TO_SPAWN = 2;

	private const float TIME_BETWEEN_SPAWNS = 3f;

	private const float BURROW_COOLDOWN = 3f;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, 2);
		}
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeEnemyReference => "Gulf";

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		for (int i = 0; i < 2; i++)
		{
			Direction travelDirection = Direction.None;
			if (i == 0)
			{
				// Random.value below 0.5 picks South, otherwise North.
				travelDirection = ((UnityEngine.Random.value < 0.5f) ? Direction.South : Direction.North);
			}
			else
			{
				travelDirection = ((UnityEngine.Random.value < 0.5f) ? Direction.East : Direction.West);
			}
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = "Gulf",
				SpawnTimeOffset = 3f * (float)i,
				TravelDirection = travelDirection,
				HeightOffset = 0f,
				EliteTrait = EliteTraitType.None
			});
		}
		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		if (!(enemy is Gulf gulf))
		{
			return;
		}
		// Every spawned Gulf may burrow without limit but not from a distance, with a 3-second
		// cooldown. Units that are not Gulfs get only the base handling.
		gulf.CanBurrowUnlimitedTimes = true;
		gulf.CanBurrowFromDistance = false;
		gulf.BurrowCooldown = 3f;
	}
}

/// <summary>
/// Four Blessed Monch spawn at 0, 0.75, 1.5 and 2.25 seconds, each direction drawn with the
/// previous one excluded.
/// </summary>
public class MonkchPack : EnemyPack
{
	private const int ENEMIES_TO_SPAWN = 4;

	private const float TIME_BETWEEN_SPAWNS = 0.75f;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, 4);
		}
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeEnemyReference => "Monch";

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		Direction direction = Direction.None;
		for (int i = 0; i < 4; i++)
		{
			System.Collections.Generic.List<Direction> excludedDirections = new System.Collections.Generic.List<Direction>
			{
				direction
			};
			Direction randomDirection = InputManager.GetRandomDirection(excludedDirections);
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = "Monch",
				SpawnTimeOffset = 0.75f * (float)i,
				TravelDirection = randomDirection,
				HeightOffset = 0f,
				EliteTrait = EliteTraitType.Blessed
			});
			direction = randomDirection;
		}
		return participents;
	}
}

/// <summary>
/// Builds its wave from four index-aligned lists filled in the constructor: entry i of each list
/// describes participant i.
/// </summary>
public class MushroomMenPack : EnemyPack
{
	private const int SMUSHROOMS_TO_SPAWN = 2;

	private System.Collections.Generic.List<float> heightOffsets;

	private System.Collections.Generic.List<float> spawnDelays;

	private System.Collections.Generic.List<string> enemyReferences;

	private System.Collections.Generic.List<Direction> directions;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, 2);
		}
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeEnemyReference => "Smushroom";


	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		// heightOffsets.Count sets how many participants are built, so the other three lists must
		// hold at least as many entries or the indexing throws.
		for (int i = 0; i < heightOffsets.Count; i++)
		{
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = enemyReferences[i],
				SpawnTimeOffset = spawnDelays[i],
				TravelDirection = directions[i],
				HeightOffset = heightOffsets[i],
				EliteTrait = EliteTraitType.None
			});
		}
		return participents;
	}

	public MushroomMenPack()
	{
		// Two mirrored groups: entries 0-3 travel East and 4-7 travel West. Each group is a
		// Smushroom at 0 s, two Googlies at 1.25 s at heights -0.5 and 0.5, and a Googly at 2.5 s.
		heightOffsets = new System.Collections.Generic.List<float>
		{
			0f,
			-0.5f,
			0.5f,
			0f,
			0f,
			-0.5f,
			0.5f,
			0f,
		};
		spawnDelays = new System.Collections.Generic.List<float>
		{
			0f,
			1.25f,
			1.25f,
			2.5f,
			0f,
			1.25f,
			1.25f,
			2.5f,
		};
		enemyReferences = new System.Collections.Generic.List<string>
		{
			"Smushroom",
			"Googly",
			"Googly",
			"Googly",
			"Smushroom",
			"Googly",
			"Googly",
			"Googly"
		};
		directions = new System.Collections.Generic.List<Direction>
		{
			Direction.East,
			Direction.East,
			Direction.East,
			Direction.East,
			Direction.West,
			Direction.West,
			Direction.West,
			Direction.West
		};
	}
}

/// <summary>
/// One Infested Omegoo from a random direction at height 0.25. Its -0.5 health ratio and 1.25 scale
/// are set on the participant, not in OnEnemySpawned.
/// </summary>
public class OmegewwPack : EnemyPack
{
	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeTalentIcon => "SummonOmegoo";

	protected override bool RequiresAdditionalPacks => true;

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();

		participents.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Omegoo",
			SpawnTimeOffset = 0f,
			TravelDirection = InputManager.GetRandomDirection(),
			HeightOffset = 0.25f,
			EliteTrait = EliteTraitType.Infested,
			BonusHealthRatio = -0.5f,
			ScaleMultiplier = 1.25f
		});

		return participents;
	}
}

/// <summary>
/// Four Restorative Lorges spawn at 0, 2, 4 and 6 s, and every spawned unit's TimeBetweenHealAreas
/// is set to 5.
/// </summary>
public class PocketHealerPack : EnemyPack
{
	private const int LANES_FOR_ENEMIES = 4;

	private const int LORGES_TO_ADD = 1;

	private const float TIME_BETWEEN_HEALS = 5f;

	private const float TIME_BETWEEN_SPAWNS = 2f;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, 5f);
		}
	}

	public override string RepresentativeTalentIcon => "HealthUp";

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override bool EnemyPackCanAppearAtIndex(int index)
	{
		// Accepts pack indexes up to 2 only, so positions 0, 1 and 2.
		return index <= 2;
	}

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		// Grows with each pick and is passed whole as the exclusion list, so each Lorge excludes
		// the directions of all earlier Lorges.
		System.Collections.Generic.List<Direction> usedDirections = new System.Collections.Generic.List<Direction>();
		for (int i = 0; i < 4; i++)
		{
			Direction randomDirection = InputManager.GetRandomDirection(usedDirections);
			// Runs once per direction, adding one Lorge each time.
			for (int j = 0; j < 1; j++)
			{
				participents.Add(new EnemyWaveParticipent
				{
					EnemyReference = "Lorge",
					SpawnTimeOffset = 2f * (float)i,
					TravelDirection = randomDirection,
					HeightOffset = 0f,
					EliteTrait = EliteTraitType.Restorative
				});
			}
			usedDirections.Add(randomDirection);
		}
		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		enemy.TimeBetweenHealAreas = 5f;
	}
}

/// <summary>
/// One Mega Blob enters heading West. When it takes damage it throws out Lil' Blobs, at most one
/// per 0.5 seconds.
/// </summary>
public class RepligooPack : EnemyPack
{
	/// <summary>
	/// Set in OnEnemySpawned. The damage listener places new Lil' Blobs at this unit's position.
	/// </summary>
	private Blob blobEnemy;

	/// <summary>
	/// Time.time of the last Lil' Blob spawn. It starts at 0, so hits in the first 0.5 s of game
	/// time spawn nothing.
	/// </summary>
	private float mostRecentBlobSpawnTime;

	private const float TIME_BETWEEN_BLOB_SPAWNS = 0.5f;

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeEnemyReference => "Mega Blob";

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		participents.Add(new EnemyWaveParticipent
		{
			EnemyReference = "Mega Blob",
			SpawnTimeOffset = 0f,
			TravelDirection = Direction.West,
			HeightOffset = 1f,
			EliteTrait = EliteTraitType.None
		});
		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		if (!(enemy is Blob blob))
		{
			return;
		}
		// Only Blob units get these changes: 2.5 times base speed, a 1.5 bonus health ratio, 1.5
		// scale, BlobsToSpawnOverride of 0, and the damage listener.
		enemy.SoftMovementSpeedOverride = enemy.BaseMovementSpeed * 2.5f;
		enemy.SetBonusHealthRatio(1.5f, true);
		enemy.SetScaleMultiplier(1.5f, 0f);
		blob.BlobsToSpawnOverride = 0;
		enemy.OnDamageTakenFromAttack.AddListener(OnBlobDamageTaken);
		blobEnemy = blob;
	}

	private void OnBlobDamageTaken(Attack attack)
	{
		// Throttle example: a hit at 10.0 s spawns, a hit at 10.4 s is skipped because 0.4 <= 0.5,
		// and a hit at 10.6 s spawns again.
		if (UnityEngine.Time.time - mostRecentBlobSpawnTime <= 0.5f)
		{
			return;
		}
		mostRecentBlobSpawnTime = UnityEngine.Time.time;
		EnemyUnit bonePileEnemy = levelManager.AllEnemyPrefabs.FirstOrDefault((EnemyUnit e) => e.ReferenceName == "Lil' Blob");
		// West is excluded, and the spawn point used is the first whose FaceDirection equals the
		// pick.
		Direction randomDirection = InputManager.GetRandomDirection(new System.Collections.Generic.List<Direction>
		{
			Direction.West
		});
		Spawnpoint spawnPoint = levelManager.Spawnpoints.FirstOrDefault((Spawnpoint s) => s.FaceDirection == randomDirection);
		EnemyUnit bonesPileEnemy = levelManager.SpawnEnemyAtSpawnPoint(bonePileEnemy, spawnPoint, EliteTraitType.None);
		// The new unit is moved onto the Mega Blob and has collision ignored and particle status
		// on while airborne.
		bonesPileEnemy.transform.position = blobEnemy.transform.position;
		bonesPileEnemy.IgnoreCollision = true;
		bonesPileEnemy.SetParticleStatus(true);
		float minimumBonesThrowDistance = 3.5f;
		float maximumBonesThrowDistance = 5.5f;
		// The landing point is the DirectionVectors entry for the opposite direction times 3.5 to
		// 5.5, measured from the world origin, not from the blob.
		UnityEngine.Vector3 endPosition = InputManager.DirectionVectors[InputManager.GetOppositeDirection(randomDirection)] * UnityEngine.Random.Range(minimumBonesThrowDistance, maximumBonesThrowDistance);
		float time = UnityEngine.Random.Range(1f, 2f);
		// One jump of power 1 lasting 1 to 2 seconds, plus a 720-degree spin over 1 second.
		DG.Tweening.Tween jumpTween = bonesPileEnemy.transform.DOJump(endPosition, 1f, 1, time);
		bonesPileEnemy.transform.DORotate(new UnityEngine.Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360);
		// On landing, the unit's default position is updated and collision and particle status are
		// restored.
		jumpTween.onComplete = (TweenCallback)System.Delegate.Combine(jumpTween.onComplete, (TweenCallback)delegate
		{
			bonesPileEnemy.UpdateDefaultPosition();
			bonesPileEnemy.IgnoreCollision = false;
			bonesPileEnemy.SetParticleStatus(false);
		});
	}
}

/// <summary>
/// Combo pack that spawns two packs. GenerateEnemyPackPool lists the ten pack types it draws from.
/// </summary>
public class SeeingDoublePack : ComboEnemyPack
{
	public override string Description
	{
		get
		{
			return string.Format(base.Description, EnemyPacksToSpawn);
		}
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override bool RequiresAdditionalPacks => true;

	public override string RepresentativeTalentIcon => "TimeDistortion";

	protected override int EnemyPacksToSpawn => 2;

	public override System.Collections.Generic.List<System.Type> GenerateEnemyPackPool()
	{
		System.Collections.Generic.List<System.Type> enemyPackPool = new System.Collections.Generic.List<System.Type>();
		enemyPackPool.Add(typeof(FourGooglyPack));
		enemyPackPool.Add(typeof(TripletsPack));
		enemyPackPool.Add(typeof(VerminPack));
		enemyPackPool.Add(typeof(SproutPack));
		enemyPackPool.Add(typeof(FeatherTouchPack));
		enemyPackPool.Add(typeof(BooPack));
		enemyPackPool.Add(typeof(RatPackPack));
		enemyPackPool.Add(typeof(SquashEmPack));
		enemyPackPool.Add(typeof(SharpshooterPack));
		enemyPackPool.Add(typeof(ChainLinkPack));
		return enemyPackPool;
	}
}

/// <summary>
/// Sharpshooter variant with the Speedy trait and 8 enemies; the count is also filled into the
/// description.
/// </summary>
public class Sharpshooter2Pack : SharpshooterPack
{
	public override string Description
	{
		get
		{
			string description = base.Description;
			return string.Format(description, EnemiesToSpawn);
		}
	}

	protected override EliteTraitType EliteTraitType => EliteTraitType.Speedy;

	protected override int EnemiesToSpawn => 8;

	public override TalentRarity Rarity => TalentRarity.Rare;
}

/// <summary>
/// Triplets variant that uses Mega Blob at a 0.9 speed ratio with 3.5 s between spawns.
/// </summary>
public class Triplets2Pack : TripletsPack
{
	protected override string EnemyName => "Mega Blob";

	protected override float MovementSpeedRatio => 0.9f;

	protected override float TimeBetweenSpawns => 3.5f;

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeTalentIcon => "SummonMegaBlob";

	/// <summary>
	/// Reuses the Triplets description text, filled with 3 and the enemy name from GetEnemyUnit.
	/// </summary>
	public override string Description => string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Triplets-Description"), 3, GetEnemyUnit().Name);
}

/// <summary>
/// Cap pack with the Chromatic trait. Count, level, generation and the 1.5 bonus health come from
/// CapEnemyPack.
/// </summary>
public class WingCapPack : CapEnemyPack
{
	public override string Description
	{
		get
		{
			return string.Format(base.Description, EnemiesToSpawn);
		}
	}

	public override string RepresentativeTalentIcon => "ChangeOfHeart";

	public override EliteTraitType EliteTraitType => EliteTraitType.Chromatic;
}

/// <summary>
/// Two Defiant Treedle Twins spawn at 0 s, and each gets a bonus health ratio of 1 and 1.25 scale
/// on spawn.
/// </summary>
public class WoodYouStopPack : EnemyPack
{
	private const int TREEDLE_TWINS_TO_SUMMON = 2;

	public override string Description
	{
		get
		{
			return string.Format(base.Description, 2);
		}
	}

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string RepresentativeEnemyReference => "Treedle Twin";

	public override System.Collections.Generic.List<EnemyWaveParticipent> GenerateWaveParticipents()
	{
		System.Collections.Generic.List<EnemyWaveParticipent> participents = new System.Collections.Generic.List<EnemyWaveParticipent>();
		Direction direction = Direction.None;
		for (int i = 0; i < 2; i++)
		{
			System.Collections.Generic.List<Direction> excludedDirections = new System.Collections.Generic.List<Direction>
			{
				direction
			};
			// direction is overwritten before it is used, so the second pick excludes the first
			// twin's direction.
			direction = InputManager.GetRandomDirection(excludedDirections);
			participents.Add(new EnemyWaveParticipent
			{
				EnemyReference = "Treedle Twin",
				SpawnTimeOffset = 0f,
				TravelDirection = direction,
				HeightOffset = 0f,
				EliteTrait = EliteTraitType.Defiant
			});
		}
		return participents;
	}

	protected override void OnEnemySpawned(EnemyUnit enemy)
	{
		base.OnEnemySpawned(enemy);
		enemy.SetBonusHealthRatio(1f, true);
		enemy.SetScaleMultiplier(1.25f, 0f);
	}
}
