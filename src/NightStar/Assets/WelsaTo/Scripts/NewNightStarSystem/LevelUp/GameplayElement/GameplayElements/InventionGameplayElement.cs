/// <summary>
/// Invention element with a gray-wrapped name and plural, no ability text, and the default talent
/// description.
/// </summary>
public class InventionGameplayElement : GameplayElement
{
    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";

    public override string AbilityDescription => "";

    public override string AttackTag => "Invention";
}
