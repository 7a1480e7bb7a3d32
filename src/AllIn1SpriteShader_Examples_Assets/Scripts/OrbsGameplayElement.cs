/// <summary>
/// Gameplay element whose ability description is its talent object description and whose attacks
/// carry the "Orb" tag.
/// </summary>
public class OrbsGameplayElement : GameplayElement
{
	public override string AbilityDescription => TalentObjectDescription;

    public override string AttackTag
    {
        get 
        {
            return "Orb";
        }
    }
}
