/*
 * Applies a random negative status effect to the enemy most recently hit by a basic attack.
 * ProcChance is fixed at 0.2, which both descriptions show as 20%. OnBasicAttackHit does nothing
 * when the attack has no recent enemy.
 */
using UnityEngine;

public class SecretIngredientTalent : OnBasicAttackHitTalent
{
    public override string ReferenceName => "Secret Ingredient";
    public override string Description => "Your Basic Attacks have a " + (100f * ProcChance).ToString() + "% chance to apply a random Status Effect on hit";
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override float ProcChance => 0.2f;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100f * ProcChance);
    }

    public override void OnBasicAttackHit(Attack attack)
    {
        EnemyUnit enemy = attack.MostRecentEnemyHit;

        if (enemy == null)
        {
            return;
        }

        enemy.TryAddStatusEffect(StatusEffect.GetRandomNegativeStatusEffect());
    }
}
