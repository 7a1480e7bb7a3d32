/*
 * Gives fired Helper attacks a 10% chance to turn spectral and fear on hit. OnAttackFired stores
 * each fired Helper and forwards only helpers to the base handler. When OnBasicAttackFired runs,
 * it works on that stored helper, setting Spectral and FearOnHit and lowering its alpha.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpookySlitherTalent : OnBasicAttackFiredTalent
{
    Helper mostRecentProccingHelper;

    public override string ReferenceName => "Spooktrail";
    public override string Description => "Your Snails have a " + (ProcChance * 100f).ToString() + "% chance to become Spectral, passing " +
        "through enemies they hit and applying " + StatusEffectsToDisplay()[0].Name;

    public override TalentRarity Rarity => TalentRarity.Epic;
    public override float ProcChance => .1f;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), (ProcChance * 100f), StatusEffectsToDisplay()[0].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new FearedStatusEffect());

        return toReturn;
    }

    protected override void OnAttackFired(Attack attack)
    {
        Helper helper = attack as Helper;

        if(helper != null)
        {
            // Stored before the base call, because OnBasicAttackFired reads this field instead of
            // its own argument.
            mostRecentProccingHelper = helper;
            base.OnAttackFired(attack);
        }
    }

    public override void OnBasicAttackFired(Attack attack)
    {
        mostRecentProccingHelper.Spectral = true;

        mostRecentProccingHelper.FearOnHit = true;

        Color newColor = mostRecentProccingHelper.GetPrimaryColor();
        // Keeps the helper's own colour but sets its alpha to 0.65 to show the spectral state.
        newColor.a = .65f;
        mostRecentProccingHelper.SetColor(newColor);
    }
}
