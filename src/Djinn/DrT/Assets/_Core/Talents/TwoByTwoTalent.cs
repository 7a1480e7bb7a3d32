/*
 * Adds one shot to the next basic attack after an ability use. ProcTalent raises
 * ShotsPerBasicAttack, a plain basic attack fired afterwards arms removal, and the start of the
 * next manual attack takes the shot back.
 */
using UnityEngine;

public class TwoByTwoTalent : OnAbilityUseTalent
{
	private int shotsPerAttackAdded;
	private bool removeOnNextAttackStart;

	public override string ReferenceName => "Two By Two";
	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string Description => "Whenever you use an Ability your next Basic Attack summons two Snails instead";

	protected override bool activateFromTalentUses => false;

	public override void Equip()
	{
		base.Equip();
		combatManager.OnAttackFired.AddListener(OnAttackFired);
		runManager.PlayerInstance.OnManualBasicAttackBegun.AddListener(OnManualBasicAttackBegun);
	}

	private void OnAttackFired(Attack attack)
	{
		if(!attack.IsBasicAttack)
			return;
		if(attack.FromTalent || attack.FromAbility)
			return;
		removeOnNextAttackStart = true;
	}

	private void OnManualBasicAttackBegun()
	{
		if(!removeOnNextAttackStart)
			return;
		
		runManager.CharacterSheet.ShotsPerBasicAttack -= shotsPerAttackAdded;
		shotsPerAttackAdded = 0;
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		// Adds only the missing part, so repeated procs keep the bonus at one: the first proc adds
		// 1 and a second adds 0.
		runManager.CharacterSheet.ShotsPerBasicAttack += 1 - shotsPerAttackAdded;
		shotsPerAttackAdded = 1;
		removeOnNextAttackStart = false;
	}
}
