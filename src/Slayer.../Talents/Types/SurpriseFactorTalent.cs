/*
 * Lengthens Shocked and Wounded by raising the character sheet's duration-increase fields, once,
 * on Equip. The texts take both effect names from GetStatusEffectsToDisplay, so Shocked must stay
 * at index 0 and Wounded at index 1.
 */
using System.Collections.Generic;

public class SurpriseFactorTalent : Talent
{
    private const float DURATION_RATIO = 0.10f;

    public override string ReferenceName => "Surprise Factor";
    public override string Description => $"The duration of {GetStatusEffectsToDisplay()[0].Name} and {GetStatusEffectsToDisplay()[1].Name} is increased by {DURATION_RATIO * 100f}%";
    public override string Enhancement => string.Format(base.Enhancement, GetStatusEffectsToDisplay()[0].Name, GetStatusEffectsToDisplay()[1].Name);
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        // Template slots are {0} = the Shocked name, {1} = the Wounded name and {2} = 10.
        return string.Format(base.GetLocalizedDescription(), GetStatusEffectsToDisplay()[0].Name, GetStatusEffectsToDisplay()[1].Name, DURATION_RATIO * 100f);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        var effects = new List<StatusEffect>();
        effects.Add(new ShockedStatusEffect());
        effects.Add(new WoundedStatusEffect());
        return effects;
    }

    public override void Equip()
    {
        // Each field gains 0.10 x 2 = 0.2.
        runManager.CharacterSheet.ShockedDurationIncrease += DURATION_RATIO * 2f;
        runManager.CharacterSheet.WoundedDurationIncrease += DURATION_RATIO * 2f;
    }
}
