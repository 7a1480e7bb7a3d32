/// <summary>
/// Responds to its attack event by calling Die on the target attack.
/// </summary>
public class DestroyAttackEventResponder : AttackEventResponder
{
    protected override void Respond()
    {
        targetAttack.Die();
    }
}
