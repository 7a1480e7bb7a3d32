/*
 * On each enemy hit flagged as the attack's most recent crit, deals extra damage equal to 15% of
 * the enemy's effective maximum health, then procs. Equip subscribes to the combat manager's hit
 * event.
 */
using UnityEngine;

public class TigerStanceTalent : Talent
{
	private const float PERCENTAGE_HEALTH_DAMAGE_RATIO = 0.15f;
	public override TalentRarity Rarity => TalentRarity.Epic;

    public override string ReferenceName => "Tiger Stance";

	public override string Description => "Your Critical Strikes deal an addtional damage equal to " + (PERCENTAGE_HEALTH_DAMAGE_RATIO * 100f).ToString() + "% of enemies Maximum Health Points";

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), (PERCENTAGE_HEALTH_DAMAGE_RATIO * 100f));
	}

	public override void Equip()
    {
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
	}

    private void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        if (!attack.MostRecentCrit)
            return;

        // Only EnemyUnit targets carry an effective max health to scale from, so other units get
        // no bonus.
        var enemyUnit = enemy as EnemyUnit;
        if (enemyUnit == null)
            return;

        //Do additional damage dependant on health
        int health_damage = Mathf.RoundToInt(enemyUnit.EffectiveMaxHealthPoints * PERCENTAGE_HEALTH_DAMAGE_RATIO);
        // The bonus is rounded to the nearest integer, so a 90 max-health enemy takes 13.5,
        // rounded to 14.
        enemyUnit.TryTakeDamage(health_damage);

        ProcTalent();
    }
}
