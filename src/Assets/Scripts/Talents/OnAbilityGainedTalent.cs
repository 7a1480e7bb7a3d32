/// <summary>
/// Base that listens for abilities gained from talents while equipped, and passes only the ability
/// on to the subclass hook, dropping which talent granted it.
/// </summary>
public abstract class OnAbilityGainedTalent : Talent
{
    protected abstract void OnAbilityGained(Ability ability);

    // Methods
    public override void Equip() => this.runManager.OnAbilityGainedFromTalent.AddListener(new UnityEngine.Events.UnityAction<Ability, Talent>(this.OnAbilityGainedFromTalent));

    public override void Unequip() => this.runManager.OnAbilityGainedFromTalent.RemoveListener(new UnityEngine.Events.UnityAction<Ability, Talent>(this.OnAbilityGainedFromTalent));

    private void OnAbilityGainedFromTalent(Ability ability, Talent talent) => this.OnAbilityGained(ability);
}
