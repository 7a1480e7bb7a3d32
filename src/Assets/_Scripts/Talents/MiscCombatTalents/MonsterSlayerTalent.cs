/*
 * Adds 5 to BasicAttackEliteDamageBonus on equip and removes it on unequip. The extra damage comes
 * from that character sheet value; the hit listener only counts a proc for basic attacks that hit
 * elite enemies.
 */
using UnityEngine;

public class MonsterSlayerTalent : Talent
{
    const int ADDITIONAL_DAMAGE = 5;

    public override string ReferenceName => "Monster Slayer";
    public override string Description => "Your Basic Attacks deal " + ADDITIONAL_DAMAGE + " additional damage to Elite enemies";

    /// <summary>
    /// Reads the live sheet value rather than the constant.
    /// </summary>
    public override string Enhancement => string.Format(base.Enhancement, runManager.CharacterSheet.BasicAttackEliteDamageBonus);

    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ADDITIONAL_DAMAGE);

    public override void Equip()
    {
        runManager.CharacterSheet.BasicAttackEliteDamageBonus += ADDITIONAL_DAMAGE;
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
    }

    public override void Unequip()
    {
        runManager.CharacterSheet.BasicAttackEliteDamageBonus -= ADDITIONAL_DAMAGE;
        combatManager.OnAttackHitEnemy.RemoveListener(OnAttackHitEnemy);
    }

    void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        // Hits on units that are not enemy units are ignored before the cast.
        if (enemy is not EnemyUnit)
            return;

        var enemy_unit = enemy as EnemyUnit;
        if (attack.IsBasicAttack == false || enemy_unit.IsElite == false)
            return;

        ProcTalent();
    }
}
