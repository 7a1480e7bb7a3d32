/*
 * Demise-tagged element that formats its description with the name of its own Decay status effect
 * instance. The name gets an extra gray wrap, the plural repeats it, and tooltips hide the tag.
 */
using UnityEngine;

public class TransfusionEnhancementGameplayElement : GameplayElement
{
    private DecayStatusEffect decayStatusEffect = new();

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, decayStatusEffect.Name);

    public override string AttackTag => "Demise";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
