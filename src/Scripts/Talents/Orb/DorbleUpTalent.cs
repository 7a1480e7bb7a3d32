/// <summary>
/// An orb talent that adds two orbitals instead of the base one and puts that count into its text.
/// </summary>
public class DorbleUpTalent : OrbTalent
{
    // Properties
    public override string ReferenceName => "Dorble Up";

    public override string Description => $"Create {this.orbCountIncrease} Orbs that permanently orbit you";

    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override int orbCountIncrease => 2;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.orbCountIncrease);
}
