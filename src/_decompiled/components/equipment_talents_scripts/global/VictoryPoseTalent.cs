/*
 * Grants 5 extra maximum Rage on Equip and, while equipped, listens for kills. Each kill of an
 * EnemyUnit has a 10% chance to give the player 5 Rage and proc the talent.
 */
using UnityEngine;
using UnityEngine.Events;

public class VictoryPoseTalent : Talent
{
	public const int RESOURCE_INCREASE = 5;

	private const int RAGE_TO_GRANT = 5;

	private const float CHANCE_TO_PROC = 0.1f;

	public override string ReferenceName => "Victory Pose";

	public override string Description => "You gain " + 5 + " additional Maximum Rage. Killing an enemy has a " + 10f + "% chance to grant " + 5 + " Rage";

	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 5, 10f, 5);
	}

	/// <summary>
	/// The amounts and the chance are written as literals equal to RESOURCE_INCREASE, RAGE_TO_GRANT
	/// and CHANCE_TO_PROC, so a change must be made in both places.
	/// </summary>
	public override void Equip()
	{
		runManager.AddMaxResource(5, false);
		combatManager.OnAttackKilled.AddListener(OnAttackKilled);
	}

	public override void Unequip()
	{
		combatManager.OnAttackKilled.RemoveListener(OnAttackKilled);
	}

	public void OnAttackKilled(Attack attack, Unit unit)
	{
		// The condition !(Random.value > 0.1f) passes when the roll is at most 0.1: a roll of 0.07
		// grants Rage and 0.4 does not. Units that are not EnemyUnit never qualify.
		if (unit is EnemyUnit && !(Random.value > 0.1f))
		{
			runManager.PlayerInstance.GainResource(5);
			ProcTalent();
		}
	}
}
