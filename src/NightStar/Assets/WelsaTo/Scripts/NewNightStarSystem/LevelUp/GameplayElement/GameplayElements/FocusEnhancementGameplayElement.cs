/// <summary>
/// Focus-tagged element whose description shows 50 from COOLDOWN_REDUCTION. The name is rewrapped
/// in gray, the plural equals the name, the ability text equals the talent text, and the tag stays
/// out of tooltips.
/// </summary>
public class FocusEnhancementGameplayElement : GameplayElement
{
    public const float COOLDOWN_REDUCTION = 0.5f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, COOLDOWN_REDUCTION * 100);

    public override string AttackTag => "Focus";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
