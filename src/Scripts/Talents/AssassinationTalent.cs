/*
 * Adds bonus damage to basic attacks that hit confused enemies. Equip subscribes to the combat
 * manager's hit event. Each hit is filtered down to basic attacks on an EnemyUnit whose Confused
 * flag is set. Those hits get an extra TryTakeDamage call and the talent is reported as procced.
 * The status effect named in the text comes from GetStatusEffectsToDisplay, so the description,
 * enhancement and localized strings all read its first entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AssassinationTalent : Talent
{
    #region Private Constants

    private const float MAX_HEALTH_DAMAGE = 0.05f;

    #endregion

    #region Localization Fields
    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Assassination";
        }
    }

    public override string Description
    {
        get
        {
            return "Basic Attacks on " + StatusEffectsToDisplay()[0].Name + " targets deal damage equal to an additional " + (MAX_HEALTH_DAMAGE * 100f) + "% of their Maximum Health";
        }
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name, (MAX_HEALTH_DAMAGE * 100f));
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, (MAX_HEALTH_DAMAGE * 100f));
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();
        toReturn.Add(new ConfusedStatusEffect());
        return toReturn;
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        combatManager.OnAttackHitEnemy.AddListener(OnAttackHitEnemy);
    }

    #endregion

    #region Private Methods

    private void OnAttackHitEnemy(Attack attack, Unit enemy)
    {
        if (!attack.IsBasicAttack)
            return;

        if (enemy is not EnemyUnit)
            return;

        EnemyUnit enemyUnit = (enemy as EnemyUnit);

        if (!enemyUnit.Confused)
            return;

        // Rounds up, so the bonus is at least 1 whenever max health is positive: 130 max health
        // gives 6.5, which is dealt as 7.
        int damageToDeal = Mathf.CeilToInt(enemyUnit.EffectiveMaxHealthPoints * MAX_HEALTH_DAMAGE);

        enemyUnit.TryTakeDamage(damageToDeal);

        ProcTalent();
    }

    #endregion
}
