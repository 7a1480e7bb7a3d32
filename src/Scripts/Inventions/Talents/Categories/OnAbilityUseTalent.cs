/// <summary>
/// Base for talents driven by ability use. Equip and Unequip add and remove a listener on
/// combatManager.OnAbilityUsed. Each use that passes MeetsRequirements goes to ProcTalent(ability),
/// which rolls ProcChance (1 by default, so it always passes) before the base proc.
/// </summary>
public abstract class OnAbilityUseTalent : Talent
{
    public virtual float ProcChance
    {
        get
        {
            return 1f;
        }
    }

    public override void Equip()
    {
        combatManager.OnAbilityUsed.AddListener(OnAbilityUsed);
    }
    public override void Unequip()
    {
        combatManager.OnAbilityUsed.RemoveListener(OnAbilityUsed);
    }

    private void OnAbilityUsed(Ability ability)
    {
        if(MeetsRequirements(ability))
        {
            ProcTalent(ability);
        }
    }

    protected virtual bool MeetsRequirements(Ability ability)
    {
        return true;
    }

    public virtual void ProcTalent(Ability ability)
    {
        if (UnityEngine.Random.value <= ProcChance)
        {
            base.ProcTalent();
        }
    }
}
