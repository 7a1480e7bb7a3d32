/// <summary>
/// Gameplay element whose ability description is its talent object description and whose attacks
/// carry the "Orbital Arrow" tag.
/// </summary>
public class OrbitalArrowsGameplayElement : GameplayElement
{
	public override string AbilityDescription => TalentObjectDescription;

    public override string AttackTag
    {
        get 
        {
            return "Orbital Arrow";
        }
    }
}
