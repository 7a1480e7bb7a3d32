/*
 * Subscribes to the player's basic attacks on equip. Each attack that passes the ProcChance roll
 * runs the subclass hook, then ProcTalent.
 */
using UnityEngine;

public abstract class OnBasicAttackTriggeredTalent : Talent
{
	public abstract void OnBasicAttackTriggered();

	public virtual float ProcChance => 1;

	public override void Equip()
	{
		runManager.PlayerInstance.OnBasicAttack.AddListener(OnAttackTriggered);
	}

	public override void Unequip()
	{
		runManager.PlayerInstance.OnBasicAttack.RemoveListener(OnAttackTriggered);
	}

	private void OnAttackTriggered(Attack attack)
	{
		// Random.value never exceeds 1, so the default chance of 1 always passes.
		if(Random.value > ProcChance)
			return;
		OnBasicAttackTriggered();
		ProcTalent();
	}
}
