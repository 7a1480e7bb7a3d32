/*
 * Gives ability hits 4 bonus damage against Elite enemies through the character sheet's
 * AbilityEliteDamageBonus, added on Equip and removed on Unequip. The hit listener applies no
 * damage itself. It only calls ProcTalent when an ability hit lands on an Elite EnemyUnit.
 */
using UnityEngine;
using UnityEngine.Events;

public class ArcaneWisdomTalent : Talent
{
	private const int BONUS_DAMAGE_TO_ELITES = 4;

	public override TalentRarity Rarity => TalentRarity.Rare;

	public override string ReferenceName => "Arcane Wisdom";

	public override string Description => "All ability hits deal " + 4 + " bonus damage to Elite enemies";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 4);
	}

	public override void Equip()
	{
		runManager.CharacterSheet.AbilityEliteDamageBonus += 4;
		combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
	}

	public override void Unequip()
	{
		runManager.CharacterSheet.AbilityEliteDamageBonus -= 4;
		combatManager.OnAttackHitEnemy.RemoveListener(OnAttackHitEnemy);
	}

	private void OnAttackHitEnemy(Attack attack, Unit enemy)
	{
		if (enemy is EnemyUnit enemyUnit && attack.IsAbility && enemyUnit.IsElite)
		{
			ProcTalent();
		}
	}
}
