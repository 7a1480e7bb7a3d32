/// <summary>
/// Base that connects ProcTalent to the player level-up event while equipped, so subclasses must
/// call base.Equip and base.Unequip to keep it.
/// </summary>
public abstract class OnLevelUpTalent : Talent
{
    // Methods
    public override void Equip() => this.runManager.OnPlayerLevelUp.AddListener(new UnityEngine.Events.UnityAction(this.ProcTalent));

    public override void Unequip() => this.runManager.OnPlayerLevelUp.RemoveListener(new UnityEngine.Events.UnityAction(this.ProcTalent));
}
