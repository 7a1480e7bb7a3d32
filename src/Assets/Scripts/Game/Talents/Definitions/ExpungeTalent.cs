/*
 * Adds a Poisoned chance to Soulflame hits on top of the Soulflame spawning set up by
 * RegularSoulflamesTalent.Equip. After that setup, Equip subscribes to
 * combatManager.OnAttackHitEnemy. The handler applies Poisoned only when an attack tagged
 * "Soulflame" passes a 10% roll and hits an EnemyUnit. The description logic mirrors the other
 * Soulflame talents, choosing between the singular and plural forms.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpungeTalent : RegularSoulflamesTalent
{
    /// <summary>
    /// How likely Soulflames are to apply Poisoned.
    /// </summary>
    private const float POISONED_APPLICATION_CHANCE = 0.1f;

    public override int BaseSoulflameCount => 1;
    public override string ReferenceName => "Expunge";
    public override string Description
    {
        get
        {
            string description = "Create ";

            // Exactly one Soulflame reads "a <Name>". Every other count, 0 included, prints the
            // number and the plural name.
            if (this.SoulflameCount == 1)
            {
                description += "a " + this.GameplayElementsToDisplay()[0].Name;
            }
            else
            {
                description += this.SoulflameCount.ToString() + " " + this.GameplayElementsToDisplay()[0].PluralName;
            }

            description += " every " + this.TimeBetweenSouflameSpawn.ToString() + " seconds, your " + this.GameplayElementsToDisplay()[0].PluralName + " have a " + (ExpungeTalent.POISONED_APPLICATION_CHANCE * 100f).ToString() + "% chance to apply " + this.StatusEffectsToDisplay()[0].Name;
            return description;
        }
    }

    /// <summary>
    /// The enhancement template takes two arguments: the Soulflame plural name and the status
    /// effect name.
    /// </summary>
    public override string Enhancement => string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName, this.StatusEffectsToDisplay()[0].Name);
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        // For counts above 1, the plural template takes six arguments with the count first. The
        // singular path drops the count and passes five.
        if (this.SoulflameCount > 1)
        {
            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-Expunge-DescriptionPlural"),
                                 this.SoulflameCount,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 this.TimeBetweenSouflameSpawn,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 ExpungeTalent.POISONED_APPLICATION_CHANCE * 100f,
                                 this.StatusEffectsToDisplay()[0].Name);
        }
        else
        {
            return string.Format(base.GetLocalizedDescription(),
                                 this.GameplayElementsToDisplay()[0].Name,
                                 this.TimeBetweenSouflameSpawn,
                                 this.GameplayElementsToDisplay()[0].PluralName,
                                 ExpungeTalent.POISONED_APPLICATION_CHANCE * 100f,
                                 this.StatusEffectsToDisplay()[0].Name);
        }
    }

    /// <summary>
    /// Supplies the single Poisoned entry that the description, enhancement and localized text read
    /// at index 0.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectsToDisplay = new List<StatusEffect>();

        statusEffectsToDisplay.Add(new PoisonedStatusEffect());

        return statusEffectsToDisplay;
    }

    public override void Equip()
    {
        base.Equip();

        // Subscribed after base.Equip, so the Soulflame setup runs before the hit handler is
        // attached.
        this.combatManager.OnAttackHitEnemy.AddListener(this.OnAttackHitEnemy);
    }

    private void OnAttackHitEnemy(Attack attack, Unit unit)
    {
        // The tag check comes before the random roll, so the roll is only made for Soulflame hits.
        if(attack.Tags.Contains("Soulflame") == false) { return; }
        // Random.value lies in the range 0 to 1. The effect goes ahead only when the value is at
        // or below 0.1, which happens about 10% of the time.
        if(UnityEngine.Random.value > ExpungeTalent.POISONED_APPLICATION_CHANCE) { return; }
        // Non-enemy targets are skipped. The cast that follows relies on this check.
        if(unit is EnemyUnit == false) { return; }

        ((EnemyUnit)unit).TryAddStatusEffect(new PoisonedStatusEffect());
    }
}
