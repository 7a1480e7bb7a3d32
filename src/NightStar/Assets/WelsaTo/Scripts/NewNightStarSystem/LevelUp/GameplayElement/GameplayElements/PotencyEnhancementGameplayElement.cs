/*
 * Potency-tagged element whose description shows 50 from ADDITIONAL_DAMAGE_RATIO. Its name is
 * wrapped in gray again and reused as the plural, and its attack tag is hidden in ability
 * tooltips.
 */
using UnityEngine;

public class PotencyEnhancementGameplayElement : GameplayElement
{
    public const float ADDITIONAL_DAMAGE_RATIO = 0.5f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, ADDITIONAL_DAMAGE_RATIO * 100);

    public override string AttackTag => "Potency";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
