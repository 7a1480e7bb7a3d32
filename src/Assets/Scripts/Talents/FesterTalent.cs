/*
 * Rare talent that adds 2 damage per second to Decay. Equip adds the bonus to a CharacterSheet
 * value. The Decay status object is used only for its display name in the descriptions.
 */
using System.Collections.Generic;

public class FesterTalent : Talent
{
    public const int DAMAGE_INCREASE = 2;

    public override string ReferenceName
    {
        get
        {
            return "Fester";
        }
    }

    public override string Description
    {
        get
        {
            return StatusEffectsToDisplay()[0].Name + " deals an additional " + DAMAGE_INCREASE
                + " damage per second";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new DecayStatusEffect());
        return effects;
    }

    protected override string GetLocalizedDescription()
    {
        // The format arguments are the Decay name and the bonus of 2.
        string output = string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, DAMAGE_INCREASE);
        return output;
    }

    public override void Equip()
    {
        // This is additive on the character sheet, so stacking copies add 2 each.
        runManager.CharacterSheet.DecayBonusDamage += DAMAGE_INCREASE;
    }

    public override void Unequip()
    {
    }
}
