/*
 * Defines a talent that, on Equip, adds 0.15 to the character's fear slow amount, shown as 15%.
 * Its descriptions name the status from the first entry of GetStatusEffectsToDisplay.
 */
using System.Collections.Generic;

public class StartleTalent : Talent
{
    private const float FEAR_SLOW_INCREASE = 0.15f;
    public override string ReferenceName
    {
        get { return "Startle"; }
    }
    public override string Description
    {
        get { return StatusEffectsToDisplay()[0].Name + " enemies are also slowed by an additional " + (FEAR_SLOW_INCREASE * 100f) + "%"; }
    }
    public override string Enhancement
    {
        get { return string.Format(base.Enhancement, StatusEffectsToDisplay()[0].Name); }
    }

    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    /// <summary>
    /// Description, Enhancement and the localized description all read index 0, so Feared must stay
    /// first.
    /// </summary>
    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> list = new List<StatusEffect>();
        list.Add(new FearedStatusEffect());
        return list;
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, FEAR_SLOW_INCREASE * 100f);
    }

    public override void Equip()
    {
        // The value is added rather than assigned, so it combines with other fear-slow sources.
        runManager.CharacterSheet.FearSlowAmount += FEAR_SLOW_INCREASE;
    }
}
