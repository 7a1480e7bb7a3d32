/// <summary>
/// Counts Rare talents learned after this one, and when the fifth arrives it fires once to raise
/// the Ability Power multiplier.
/// </summary>
public class DissertationTalent : OnTalentLearntTalent
{
    public override string ReferenceName => "Dissertation";

    public override string Description => $"Learning {this.Requirement} Rare Talents after this one doubles your Ability Power";

    public override TalentRarity Rarity => TalentRarity.Epic;

    public override bool HasEnhancement => this.requirementRemaining > 0;

    public override TalentRarity RequiredRarity => TalentRarity.Rare;

    public override int Requirement => 5;

    public override bool ProcOnlyOnce => true;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.Requirement);

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Adds the part above 1 a second time, so 1.5 becomes 2.0 and 1.0 stays at 1.0.
        this.runManager.CharacterSheet.AbilityPowerMultiplier += this.runManager.CharacterSheet.AbilityPowerMultiplier - 1f;
    }
}
