/// <summary>
/// Narrows the enemy-killed trigger to kills of feared EnemyUnit instances that also pass the base
/// requirements, and any other unit type is rejected before the base check runs. Each proc runs the
/// base proc, then adds four to the combo count.
/// </summary>
public class CullTheWeakTalent : OnEnemyKilledTalent
{
	public override string ReferenceName => "Cull the Weak";

	public override string Description => "Feared enemies give 4 additional Combo Points";

	public override TalentRarity Rarity => TalentRarity.Epic;

	protected override bool EnemyMeetsRequirements(Unit enemy)
	{
		if(enemy is not EnemyUnit enemyUnit)
			return false;
		return base.EnemyMeetsRequirements(enemy) && enemyUnit.Feared;
	}

	public override void ProcTalent()
	{
		base.ProcTalent();
		runManager.IncrementComboCount();
		runManager.IncrementComboCount();
		runManager.IncrementComboCount();
		runManager.IncrementComboCount();
	}
}
