/// <summary>
/// Gameplay element whose attacks carry the "Trap" tag.
/// </summary>
public class TrapsGameplayElement : GameplayElement
{
    public override string AttackTag
    {
        get 
        {
            return "Trap";
        }
    }
}
