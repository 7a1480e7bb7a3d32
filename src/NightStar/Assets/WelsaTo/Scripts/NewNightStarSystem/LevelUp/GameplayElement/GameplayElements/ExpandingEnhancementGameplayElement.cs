/// <summary>
/// Element shown with a doubly gray-wrapped name that also serves as its plural. Its description
/// fills in 50 from SECOND_CAST_CHANCE, and the Expanding tag is hidden from ability tooltips.
/// </summary>
public class ExpandingEnhancementGameplayElement : GameplayElement
{
	public const float SECOND_CAST_CHANCE = 0.5f;

	public override string Name => "<color=#969696>" + base.Name + "</color>";

	public override string PluralName => this.Name;

	public override string AbilityDescription => TalentObjectDescription;

	public override string TalentObjectDescription => string.Format(base.TalentObjectDescription, SECOND_CAST_CHANCE * 100);

	public override string AttackTag => "Expanding";

	public override bool ShowAttackTagInAbilityTooltip => false;

	public ExpandingEnhancementGameplayElement() { }
}
