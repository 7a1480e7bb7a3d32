/*
 * Rushing element whose name is gray-wrapped twice and reused as its plural. The ability text
 * repeats the unformatted talent description, and the tag is hidden in tooltips.
 */
using UnityEngine;

public class RushingEnhancementGameplayElement : GameplayElement
{
    public const int RANDOM_STATUS_EFFECTS_TO_ADD = 2;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string AttackTag => "Rushing";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
