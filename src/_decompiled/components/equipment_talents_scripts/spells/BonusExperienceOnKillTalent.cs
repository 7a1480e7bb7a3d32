/*
 * Abstract base for talents that drop extra experience on kills. Equip subscribes to
 * OnAttackKilled and caches the LootManager. Each EnemyUnit kill that passes ShouldProc spawns
 * experience worth ExperienceValue times experienceIncreaseRatio at the enemy's position.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class BonusExperienceOnKillTalent : Talent
{
	private LootManager lootManager;

	protected abstract float experienceIncreaseRatio { get; }

	/// <summary>
	/// Subclasses narrow this check; the base accepts every enemy kill.
	/// </summary>
	protected virtual bool ShouldProc(Attack attack, EnemyUnit unit)
	{
		return true;
	}

	public override void Equip()
	{
		combatManager.OnAttackKilled.AddListener(OnAttackKilled);
		lootManager = Manager.Get<LootManager>();
	}

	public override void Unequip()
	{
		combatManager.OnAttackKilled.RemoveListener(OnAttackKilled);
	}

	public void OnAttackKilled(Attack attack, Unit unit)
	{
		if (unit is EnemyUnit enemyUnit && ShouldProc(attack, enemyUnit))
		{
			// Example: an ExperienceValue of 12 with a ratio of 0.25 spawns 3 experience at the
			// enemy's position.
			float amount = (float)enemyUnit.ExperienceValue * experienceIncreaseRatio;
			lootManager.AddExperienceGemsToLocation(amount, enemyUnit.transform.position);
			ProcTalent();
		}
	}
}
