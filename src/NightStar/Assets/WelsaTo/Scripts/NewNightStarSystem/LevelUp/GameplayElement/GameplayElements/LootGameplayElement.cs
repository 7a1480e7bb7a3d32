/// <summary>
/// Loot element whose ability text reuses its talent object description.
/// </summary>
public class LootGameplayElement : GameplayElement
{
	public override string AbilityDescription => TalentObjectDescription;

	public override string AttackTag => "Loot";

	public LootGameplayElement() { }
}
