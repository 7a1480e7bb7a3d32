/// <summary>
/// Blob element whose ability text simply reuses the talent object description.
/// </summary>
public class BlobsGameplayElement : GameplayElement
{
	public override string AbilityDescription => TalentObjectDescription;

	public override string AttackTag => "Blob";

	public BlobsGameplayElement() { }
}
