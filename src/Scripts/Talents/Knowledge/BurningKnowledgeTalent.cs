/// <summary>
/// On each level up, adds 0.1 to the Ability Power multiplier until this night's total reaches 1.0.
/// When the night completes, it removes the whole night's total and resets it.
/// </summary>
public class BurningKnowledgeTalent : OnLevelUpTalent
{
    private const float MAXIMUM_ABILITY_POWER_RATIO = 1f;

    private const float ABILITY_POWER_INCREASE = 0.1f;

    private float abilityPowerAdded;

    // Properties
    public override string ReferenceName => "Rousing Knowledge";

    public override string Description => $"On Level Up you gain {10f}% Ability Power until the end of the night (up to a Maximum of {100f}%)";

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), 0.1f * 100f, 100f);

    public override void Equip()
    {
        base.Equip();
        this.levelManager.OnNightComplete.AddListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void Unequip()
    {
        base.Unequip();
        this.levelManager.OnNightComplete.RemoveListener(new UnityEngine.Events.UnityAction(this.OnDayComplete));
    }

    public override void ProcTalent()
    {
        // Checked before base.ProcTalent, so level ups past the cap neither change the stat nor
        // count as a proc; the total reaches the cap after about ten procs.
        if (this.abilityPowerAdded >= (1f))
        {
            return;
        }
        base.ProcTalent();
        this.runManager.CharacterSheet.AbilityPowerMultiplier += ABILITY_POWER_INCREASE;
        this.abilityPowerAdded += ABILITY_POWER_INCREASE;
    }

    private void OnDayComplete()
    {
        // Subtracts only what this talent added, so other changes made to the multiplier during
        // the night are kept.
        this.runManager.CharacterSheet.AbilityPowerMultiplier -= this.abilityPowerAdded;
        this.abilityPowerAdded = 0f;
    }
}
