/*
 * Watches enemy hits. Once an enemy has taken at least three Basic Attacks, it tries to apply
 * Wounded on every further Basic Attack that hits that enemy. Non-basic attacks and non-enemy
 * units are ignored.
 */
using System.Collections.Generic;

public class ShredTalent : Talent
{
    private const int BASIC_ATTACKS_FOR_WOUNDED = 3;

    public override string ReferenceName
    {
        get
        {
            return "Shred";
        }
    }

    public override string Description
    {
        get
        {
            // The displayed 3 is a literal, while Enhancement and the localized text use
            // BASIC_ATTACKS_FOR_WOUNDED, so change both together.
            return "Hitting an enemy with " + 3.ToString() + " Basic Attacks applies " + this.GetStatusEffectsToDisplay()[0].Name + " to them";
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, BASIC_ATTACKS_FOR_WOUNDED, this.GetStatusEffectsToDisplay()[0].Name);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BASIC_ATTACKS_FOR_WOUNDED, this.GetStatusEffectsToDisplay()[0].Name);
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectList = new List<StatusEffect>();
        statusEffectList.Add(new WoundedStatusEffect());
        return statusEffectList;
    }

    public override void Equip()
    {
        this.combatManager.OnAttackHitEnemy.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnAttackHitEnemy));
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit)
    {
        if (!attack.IsBasicAttack)
            return;
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if ((object) enemyUnit == null)
            return;
        // The count comes from the enemy, not this talent, so it is tracked per enemy; from the
        // third counted hit on, every hit calls TryAddStatusEffect again.
        int basicAttacksTaken = enemyUnit.BasicAttacksTaken;
        if (basicAttacksTaken >= 3)
            enemyUnit.TryAddStatusEffect(new WoundedStatusEffect());
    }
}
