/*
 * Rending-tagged element whose description shows 50 from EXPERIENCE_MULTIPLIER. Name gets a second
 * gray wrap and PluralName repeats it. The ability text repeats the description, and tooltips hide
 * the tag.
 */
using UnityEngine;

public class ImpalingEnhancementGameplayElement : GameplayElement
{
    public const float EXPERIENCE_MULTIPLIER = 0.5f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, EXPERIENCE_MULTIPLIER * 100);

    public override string AttackTag => "Rending";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
