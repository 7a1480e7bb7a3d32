/*
 * On equip, sets the character sheet's base Poisoned damage to 8 and its reapply damage to 4. The
 * Poisoned entry in the display list supplies the status name used in the description, enhancement
 * and localized text.
 */
using System.Collections.Generic;
using UnityEngine;

public class SerpentsCurseTalent : Talent
{
    private const int INITIAL_STACK_COUNT = 8;
    private const int REAPPLY_STACK_COUNT = 4;
    public override string ReferenceName => "Serpent's Curse";
    public override string Description => this.StatusEffectsToDisplay()[0].Name + " now initially deals " + SerpentsCurseTalent.INITIAL_STACK_COUNT.ToString() + " damage and whenever it is re-applied it gains another " + SerpentsCurseTalent.REAPPLY_STACK_COUNT.ToString() + " Damage";

    public override string Enhancement => string.Format(base.Enhancement, this.StatusEffectsToDisplay()[0].Name);

    /// <summary>
    /// Rated Epic, unlike the Rare talents around it, and gated behind a class level unlock.
    /// </summary>
    public override TalentRarity Rarity => TalentRarity.Epic;
    public override bool RequiresClassLevelUnlock => true;

    /// <summary>
    /// Argument order is the status name, then the initial damage, then the reapply damage. The
    /// localized template must use its placeholders in this order.
    /// </summary>
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 
                                                                         this.StatusEffectsToDisplay()[0].Name,
                                                                         SerpentsCurseTalent.INITIAL_STACK_COUNT,
                                                                         SerpentsCurseTalent.REAPPLY_STACK_COUNT);

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectsToDisplay = new List<StatusEffect>();

        statusEffectsToDisplay.Add(new PoisonedStatusEffect());

        return statusEffectsToDisplay;
    }

    public override void Equip()
    {
        // Both values are assigned, not added, so they replace whatever was on the sheet, and
        // equipping again leaves them unchanged.
        this.runManager.CharacterSheet.BasePoisonedDamage = SerpentsCurseTalent.INITIAL_STACK_COUNT;
        this.runManager.CharacterSheet.ReapplyPoisonedDamage = SerpentsCurseTalent.REAPPLY_STACK_COUNT;
    }
}
