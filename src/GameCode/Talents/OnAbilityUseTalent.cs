/// <summary>
/// Base for talents that trigger on ability use. Equip subscribes to the run's ability-used event,
/// and also to abilities used from talents when activateFromTalentUses is true. Each event records
/// the triggering ability and then runs the parameterless ProcTalent.
/// </summary>
public abstract class OnAbilityUseTalent : Talent
{
    protected Ability mostRecentProccingAbility = null;

    protected virtual bool activateFromTalentUses { get { return false; } }

    public override void Equip()
    {
        runManager.OnAbilityUsed.AddListener(ProcTalent);

        if (activateFromTalentUses)
        {
            runManager.OnAbilityUsedFromTalent.AddListener(ProcTalent);
        }
    }

    public override void Unequip()
    {
        runManager.OnAbilityUsed.RemoveListener(ProcTalent);
    }

    public virtual void ProcTalent(Ability ability)
    {
        // The ability is stored first, so ProcTalent overrides can read which ability triggered
        // them.
        mostRecentProccingAbility = ability;

        ProcTalent();
    }
}
