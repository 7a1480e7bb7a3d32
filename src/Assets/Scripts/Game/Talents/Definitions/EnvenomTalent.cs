/*
 * Extra shots from ExtraShotTalent pass through ApplyExtraShot, which colours them green and tags
 * them "Envenom". OnBasicAttackHit then applies Poisoned to the most recently hit enemy, but only
 * for attacks that carry that tag. Ordinary basic attacks pass through without effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvenomTalent : ExtraShotTalent
{
    private const string ENVENOM_TAG = "Envenom";

    /// <summary>
    /// The display name is the same constant used as the bullet tag. Changing one changes the
    /// other.
    /// </summary>
    public override string ReferenceName => ENVENOM_TAG;
    public override string Description => "Your Basic Attacks have a " + (this.ProcChance * 100f).ToString() + "% chance fire an additional Shuriken that applies " + this.StatusEffectsToDisplay()[0].Name + " to enemies";
    public override string Enhancement => string.Format(base.Enhancement, this.StatusEffectsToDisplay()[0].Name);

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override float ProcChance => 0.10f;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.ProcChance * 100f, this.StatusEffectsToDisplay()[0].Name);

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> statusEffectsToDisplay = new List<StatusEffect>();

        statusEffectsToDisplay.Add(new PoisonedStatusEffect());

        return statusEffectsToDisplay;
    }

    public override void OnBasicAttackHit(Attack attack, Unit target)
    {
        EnemyUnit enemyHit = attack.MostRecentEnemyHit;

        // Only attacks marked in ApplyExtraShot continue. All other basic attacks stop here.
        if (attack.Tags.Contains(EnvenomTalent.ENVENOM_TAG) == false) 
        { 
            return; 
        }

        // Guards against a tagged hit that has no enemy recorded.
        if(enemyHit == null) { return; }

        enemyHit.TryAddStatusEffect(new PoisonedStatusEffect());
    }

    protected override void ApplyExtraShot(Bullet bullet)
    {
        bullet.SetColor(this.colourManager.GetNiceGreenColour());
        bullet.Tags.Add(EnvenomTalent.ENVENOM_TAG);
    }
}
