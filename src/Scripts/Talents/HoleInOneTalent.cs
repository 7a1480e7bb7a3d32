/*
 * Adds 5% critical strike chance. Whenever a critical basic attack hits an enemy, it raises that
 * attack's Piercing by one so the attack can carry on to another target.
 */
using UnityEngine;

public class HoleInOneTalent : Talent
{
    private const float CRITICAL_STRIKE_CHANCE_TO_GAIN = .05f;
    public const int PIERCING_TO_GIVE = 1;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override string ReferenceName => "Hole In One";
    public override string Description => $"You gain {CRITICAL_STRIKE_CHANCE_TO_GAIN * 100f}% Critical Strike Chance. Whenever you Critically Strike an enemy, your attack pierces through them and hits an additional target";

    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), CRITICAL_STRIKE_CHANCE_TO_GAIN * 100f);
    }

    public override void Equip()
	{
        runManager.CharacterSheet.CriticalStrikeChance += CRITICAL_STRIKE_CHANCE_TO_GAIN;
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit)
	{
        // Ability attacks are excluded. Piercing rises on every critical enemy hit, so an attack
        // that crits several enemies in turn gains one pierce for each.
        if (attack.IsBasicAttack && attack.MostRecentCrit) {
            attack.Piercing++;
            ProcTalent();
        }
    }
}
