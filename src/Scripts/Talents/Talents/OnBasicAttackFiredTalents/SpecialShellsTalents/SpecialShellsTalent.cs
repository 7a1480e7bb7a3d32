/// <summary>
/// When a subclass procs, the combat manager records this talent's runtime type name as a unique
/// snail reference.
/// </summary>
public abstract class SpecialShellsTalent : OnBasicAttackFiredTalent
{
    public override void ProcTalent()
    {
        base.ProcTalent();

        combatManager.AddUniqueSnailReference(GetType().ToString());
    }
}
