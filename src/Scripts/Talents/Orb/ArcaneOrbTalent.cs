/// <summary>
/// Adds an orbital through the base class and 2 orbital damage, and reapplies the damage bonus
/// whenever the Ability Power multiplier changes.
/// </summary>
public class ArcaneOrbTalent : OrbTalent
{
    private int BASE_DAMAGE = 2;

    private int previousDamageIncrease;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Power Orb";

    public override string Description => $"Create an Orb that permanently orbits you. Your Orbs deal {BASE_DAMAGE} additional damage";

    private int damageToAdd => this.BASE_DAMAGE;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), BASE_DAMAGE);

    public override void Equip()
    {
        base.Equip();
        this.RefreshBuff();
        this.runManager.CharacterSheet.OnAbilityPowerMultiplierUpdated.AddListener(new UnityEngine.Events.UnityAction(this.RefreshBuff));
    }

    private void RefreshBuff()
    {
        // Taking off the previous amount first stops refreshes from stacking: equip goes from 0 to
        // +2, and each later refresh does -2 and then +2.
        this.runManager.CharacterSheet.OrbitalDamage -= this.previousDamageIncrease;
        this.previousDamageIncrease = this.damageToAdd;
        this.runManager.CharacterSheet.OrbitalDamage += this.damageToAdd;
    }
}
