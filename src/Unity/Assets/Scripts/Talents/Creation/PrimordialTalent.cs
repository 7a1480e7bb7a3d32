/// <summary>
/// Epic talent that adds extra damage when an ability hits an enemy. It multiplies the attack's
/// most recent damage by the enemy's current status effect count and by 0.5, rounds to an int,
/// applies the result through TryTakeDamage, then procs. For example, 40 damage against an enemy
/// with 3 effects adds 60. An enemy with no effects takes 0 extra, but the talent still procs.
/// </summary>
public class PrimordialTalent : Talent
{
    private const float ADDITIONAL_DAMAGE_PER_STATUS_EFFECT = 0.5f;

    public override string ReferenceName => "Primordial";
    public override string Description => "Abilities deal " + (ADDITIONAL_DAMAGE_PER_STATUS_EFFECT * 100f) + 
        "% additional damage for every unique Status Effect applied to the target";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ADDITIONAL_DAMAGE_PER_STATUS_EFFECT * 100f);

    public override void Equip()
    {
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit)
    {
        if (!attack.IsAbility)
        {
            return;
        }

        EnemyUnit enemy_unit = unit as EnemyUnit;

        if (enemy_unit == null)
        {
            return;
        }

        int status_effect_count = enemy_unit.CurrentStatusEffects.Count;

        int additional_damage = UnityEngine.Mathf.RoundToInt(attack.MostRecentDamageDealt * status_effect_count * ADDITIONAL_DAMAGE_PER_STATUS_EFFECT);

        enemy_unit.TryTakeDamage(additional_damage);

        ProcTalent();
    }
}
