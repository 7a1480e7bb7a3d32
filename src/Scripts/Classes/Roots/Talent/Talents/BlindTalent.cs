/*
 * A Soulflame-spawning talent that also gives each Soulflame hit a chance to Confuse its target.
 * Spawning comes from the base Equip. This class adds a listener for enemy hits and filters them
 * by the Soulflame tag, a 10% roll and an enemy-unit check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BlindTalent : RegularSoulflamesTalent
{
    /// <summary>
    /// Probability per Soulflame hit; the shown texts use the literal 10 for the same value.
    /// </summary>
    private const float CONFUSED_APPLICATION_CHANCE = 0.1f;

    public override int BaseSoulflameCount
    {
        get
        {
            return 2;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Blind";
        }
    }

    public override string Description
    {
        get
        {
            string str = "Create ";
            if (this.SoulflameCount == 1)
                str = str + "a " + this.GameplayElementsToDisplay()[0].Name;
            else
                str = str + this.SoulflameCount.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            return str + " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds, your " + this.GameplayElementsToDisplay()[0].PluralName + " have a " + 10f.ToString() + "% chance to apply " + this.StatusEffectsToDisplay()[0].Name;
        }
    }

    protected override string GetLocalizedDescription()
    {
        // More than one Soulflame uses a separate plural localization key whose first argument is
        // the count; the singular path fills the base text with the element's singular Name
        // instead.
        if (this.SoulflameCount > 1)
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Blind-DescriptionPlural"), this.SoulflameCount, this.GameplayElementsToDisplay()[0].PluralName, this.TimeBetweenSouflameSpawn, this.GameplayElementsToDisplay()[0].PluralName, 10f, this.StatusEffectsToDisplay()[0].Name);
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, this.TimeBetweenSouflameSpawn, this.GameplayElementsToDisplay()[0].PluralName, 10f, this.StatusEffectsToDisplay()[0].Name);
    }

    public override string Enhancement
    {
        get
        {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName, this.StatusEffectsToDisplay()[0].Name);
        }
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
        statusEffectList.Add(new ConfusedStatusEffect());
        return statusEffectList;
    }

    public override void Equip()
    {
        base.Equip();
        this.combatManager.OnAttackHitEnemy.AddListener(new UnityAction<Attack, Unit>(this.OnAttackHitEnemy));
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit)
    {
        // Random.value lies in [0,1], so a roll of 0.1 or less, about one hit in ten, passes;
        // non-Soulflame attacks are rejected first.
        if (!attack.Tags.Contains("Soulflame") || Random.value > CONFUSED_APPLICATION_CHANCE)
            return;
        // Only enemy units receive the status; other unit types fall out here.
        EnemyUnit enemyUnit = unit as EnemyUnit;
        if ((object)enemyUnit == null)
            return;
        enemyUnit.TryAddStatusEffect(new ConfusedStatusEffect());
    }
}
