/// <summary>
/// Element whose description shows 50, from ADDITIONAL_USE_RATIO. Name wraps the already gray base
/// name in another gray tag, PluralName repeats Name, and its attack tag is hidden in ability
/// tooltips.
/// </summary>
public class ConservationEnhancementGameplayElement : GameplayElement
{
    public const float ADDITIONAL_USE_RATIO = 0.5f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, ADDITIONAL_USE_RATIO * 100);

    public override string AttackTag => "Conservation";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
