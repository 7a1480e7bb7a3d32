/*
 * Replaces the warrior's melee swing with thrown daggers. Loadout blinds the character, sets base
 * range to 3 and fires a projectile on each blinded basic attack. Run setup makes range a primary
 * stat, trades crit commons for range commons, and replaces the rare, epic, legendary and ability
 * pools. It also gives about 15% of newly added non-elite enemies the Metallic trait. The weapon
 * members build a FireProjectileExecution from character sheet values, then mark the bullet as a
 * basic attack that always crits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0108
#nullable disable warnings

public class WeaponSwapChallenge : ChallengeData 
{
	private const float RANGE = 3f;
	private const float METALLIC_CHANCE = 0.15f;
	private CombatManager combatManager;
	private ResourcesManager resourcesManager;
	private const float THROWING_WEAPON_HEIGHT = 0.5f;

	public override string ClassReference => "WarriorClass";
	public override string IconReference => "Daggers";
	public override string SkinReference => typeof(AssassinSkin).ToString();
	public override int MasteryCompletionRequirement => 15;

	protected override List<string> GetPositiveLines()
	{
		List<string> list = base.GetPositiveLines();
        // 100 × 0.5 gives 50 for the damage line. Range is formatted with two decimals as "3.00".
        list[0] = String.Format(list[0], 100f * baseAttackDamageScaling);
		list[1] = String.Format(list[1], RANGE.ToString("F2"));
		return list;
	}

	protected override List<string> GetNegativeLines()
	{
		List<string> list = base.GetNegativeLines();
		// 100 × 0.15 gives 15 for the negative line.
		list[0] = String.Format(list[0], 100f * METALLIC_CHANCE);
		return list;
    }

	public override List<Ability> AddedAbilities
	{
		get
		{
			List<Ability> list = new List<Ability>();
			list.Add(new AxeTossAbility());
			return list;
		}
	}

	public override void ApplyLoadoutSettings()
	{
		base.ApplyLoadoutSettings();
		runManager.CharacterSheet.IsBlinded = true;
		runManager.CharacterSheet.BaseRange = RANGE;
		runManager.PlayerInstance.OnBlindedBasicAttackBegun.AddListener(OnBlindedBasicAttackBegun);
        // Both managers are fetched here. resourcesManager must be set before the first dagger,
        // because ProjectilePrefab reads it.
        combatManager = Manager.Get<CombatManager>();
		resourcesManager = Manager.Get<ResourcesManager>();
	}

	/// <summary>
	/// Only the direction is used; the position and the ability and talent flags are ignored.
	/// </summary>
	private void OnBlindedBasicAttackBegun(Direction direction, Vector3 position, bool from_ability, bool from_talent)
	{
		FireProjectile(direction);
	}

	public override void ApplyRunSettings()
	{
		base.ApplyRunSettings();
		levelManager.OnEnemyAdded.AddListener(OnEnemyAdded);
		runManager.CharacterClass.AddPrimaryStat(CombatStat.Range);
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Remove(typeof(CritUpTalent));
		// Range upgrades take the place of crit upgrades among commons, since daggers crit
		// regardless of crit stat.
		runManager.CharacterClass.RunData.PoolSizeByCommonTypes.Add(typeof(RangeUpTalent), 4);

		// The rare, epic, ability and legendary pools are replaced outright, not edited.
		runManager.CharacterClass.RunData.RareTypes = new List<Type>()
		{
			typeof(FrustrationTalent),
			typeof(DaggersTalent),
			typeof(BluntComboTalent),
			typeof(HarshLessonTalent),
			typeof(TheImpalerTalent),
			typeof(SavageComboTalent),
			typeof(KatanasTalent)
		};

		runManager.CharacterClass.RunData.EpicTypes = new List<Type>()
		{
			typeof(ExtraLifeTalent),
			typeof(TheOneRingTalent),
			typeof(RerollTalent),
			typeof(GrindstoneTalent),
			typeof(MyShadowTalent),
			typeof(StoneSkinTalent),
			typeof(AbandonTalent),
			typeof(SweetComboTalent),
			typeof(SpearsTalent)
		};

		runManager.CharacterClass.RunData.AbilityTypes = new List<Type>()
		{
			typeof(BladestormAbility),
			typeof(FrenzyAbility),
			typeof(BloodPactAbility),
			typeof(EarthquakeAbility),
			typeof(FuryUnleashedAbility)
		};

		runManager.CharacterClass.RunData.LegendaryTypes = new List<Type>()
		{
			typeof(OverconfidentTalent),
			typeof(WrathTalent),
			typeof(MegaMushTalent),
			typeof(MountainTalent),
			typeof(PowerSpikeTalent),
			typeof(WellAgedTalent)
		};
	}

	/// <summary>
	/// A roll above 0.15 returns early, so about 15% of added enemies qualify. Elites among them
	/// are left unchanged. The cast throws if the unit is not an EnemyUnit.
	/// </summary>
	private void OnEnemyAdded(Unit unit)
	{
		if(UnityEngine.Random.value > METALLIC_CHANCE)
		{
			return;
		}

		EnemyUnit enemy = (EnemyUnit)unit;

		if(enemy.IsElite)
		{
			return;
		}

		enemy.SetToEliteTrait(EliteTraitType.Metallic);
	}

    #region Weapon Methods

    protected virtual float timeBetweenThrows => runManager.CharacterSheet.TimeBetweenThrowingWeaponThrows;
    protected virtual float baseAttackDamageScaling => 0.5f;

    protected virtual float projectileRange => runManager.CharacterSheet.Range;

    protected virtual float firstCastMaxVariance => 1.0f;
    protected virtual float firstCaseMinVariance => -1.0f;
    protected float projectileSpeed => 5f;

    protected virtual string projectilePrefabReference => "Dagger";
    protected float firstCastOffset => UnityEngine.Random.Range(firstCaseMinVariance, firstCastMaxVariance);

    /// <summary>
    /// Rounded up: attack damage 7 with no bonus ratio gives 7 × 0.5 = 3.5, dealt as 4.
    /// </summary>
    protected virtual int damage => Mathf.CeilToInt(runManager.CharacterSheet.AttackDamage * attackDamageScaling);
    /// <summary>
    /// Bonus throwing-weapon ratio adds to the 0.5 base. A bonus of 0.25 makes the scaling 0.75.
    /// </summary>
    protected float attackDamageScaling => baseAttackDamageScaling + runManager.CharacterSheet.BonusThrowingWeaponAttackDamageRatio;
    /// <summary>
    /// Fires from the player's x at a fixed height of 0.5, whatever the direction.
    /// </summary>
    public virtual Vector2 FirePosition(Direction direction) => new Vector2(runManager.PlayerInstance.transform.position.x, 0.5f);
    public GameObject ProjectilePrefab => resourcesManager.GetAbilityPrefab(projectilePrefabReference);

    /// <summary>
    /// Range comes from the character sheet, so range talents lengthen each throw. Every dagger is
    /// tagged "Throwing Weapon".
    /// </summary>
    protected virtual FireProjectileExecution CreateExecution(Direction direction)
	{
        return new FireProjectileExecution()
        {
            ProjectileRange = projectileRange,
            ProjectileSpeed = projectileSpeed,
            ProjectilePrefab = ProjectilePrefab,
            RotateToDirection = true,
            FirePosition = FirePosition(direction),
            Damage = damage,
            Tags = new List<string>()
            {
                "Throwing Weapon"
            },
            Direction = direction
        };
    }

    /// <summary>
    /// Returns null with no changes if the execution yields no bullet.
    /// </summary>
    protected virtual Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = CreateExecution(direction).FireProjectile();

        if (bullet == null)
        {
            return null;
        }

        bullet.IsAbility = false;
        bullet.IsBasicAttack = true;
        // Size grows by 0.1 per attack damage point above 5 and is capped at 2.5. Damage 5 keeps
        // scale 1, 10 gives 1.5, 20 or more gives 2.5, and 3 shrinks it to 0.8.
        float scale = 1f + 0.1f * (runManager.CharacterSheet.AttackDamage - 5);
        scale = Mathf.Min(scale, 2.5f);
        bullet.SetSizeOverride(bullet.transform.localScale.x * scale);
        // A crit chance override of 1 makes every dagger crit.
        bullet.CritChanceOverride = 1f;
        return bullet;
    }

    #endregion
}
