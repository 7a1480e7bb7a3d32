/*
 * Rare bonus that adds DamageIncrease (5, overridable) to EnemyDamageBonus. It stays in the random
 * pool while the bonus is under 80, so 75 still qualifies and takes it to 80.
 */
using UnityEngine;

public class EnemyDamageUp : EnemyDifficultyBonus
{
	public override bool CanUseAsRandomDifficultyBonus => levelManager.EnemyDamageBonus < 80;

	protected virtual int DamageIncrease => 5;

	public override string Description => string.Format(base.Description, DamageIncrease.ToString());

    public override string IconReference => "DamageUp";

    public override TalentRarity EnemyBonusRarity => TalentRarity.Rare;

    public override void Add()
	{
		levelManager.EnemyDamageBonus += DamageIncrease;
	}

	public override void Remove()
	{

	}
}
