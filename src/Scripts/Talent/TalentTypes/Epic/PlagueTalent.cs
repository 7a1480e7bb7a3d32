/*
 * Hooks the base on-hit flow but acts only on Helper attacks whose GameObject name contains "Fly".
 * It records the attack and procs, and ProcTalent then gives the last enemy that attack hit either
 * Decay or Wounded, with equal odds. The inherited basic-attack hook is overridden to do nothing,
 * so only fly hits trigger the talent.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlagueTalent : OnBasicAttackHitTalent
{
    public override string ReferenceName => "Plague";
    public override string Description => "Flies apply " + GetStatusEffectsToDisplay()[0].Name + " or " +
        GetStatusEffectsToDisplay()[1].Name + " when they hit an enemy (chosen at random)";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GetStatusEffectsToDisplay()[0].Name, GetStatusEffectsToDisplay()[1].Name);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> toReturn = new List<StatusEffect>();

        toReturn.Add(new DecayStatusEffect());
        toReturn.Add(new WoundedStatusEffect());

        return toReturn;
    }

    protected override void OnAttackHit(Attack attack)
    {
        Helper helper = attack as Helper;

        if (helper == null) return;

        if (!helper.name.Contains("Fly")) return;

        // Must be set before ProcTalent runs, because ProcTalent reads MostRecentEnemyHit from it.
        mostRecentBasicAttackProcced = attack;
        ProcTalent();
    }

    public override void OnBasicAttackHit(Attack attack)
    {

    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        if (Random.value < .5f)
        {
            mostRecentBasicAttackProcced.MostRecentEnemyHit.TryAddStatusEffect(new DecayStatusEffect());
            return;
        }

        mostRecentBasicAttackProcced.MostRecentEnemyHit.TryAddStatusEffect(new WoundedStatusEffect());
    }
}
