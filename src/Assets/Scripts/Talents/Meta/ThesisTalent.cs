/// <summary>
/// Counts Rare talents learned after this one, and on the second it fires once to add four random
/// Common talents to the character class.
/// </summary>
public class ThesisTalent : OnTalentLearntTalent
{
    private const int COMBAT_STATS_TO_ADD = 4;

    public override string ReferenceName => "Thesis";

    public override string Description => $"Learning {this.Requirement} Rare Talents after this one grants {4} random Common Talents";

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override bool HasEnhancement => this.requirementRemaining > 0;

    public override TalentRarity RequiredRarity => TalentRarity.Rare;

    public override int Requirement => 2;

    /// <summary>
    /// Thesis is itself Rare, but the base filter skips the talent itself, so it is never counted
    /// as one of the two.
    /// </summary>
    public override bool ProcOnlyOnce => true;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.Requirement, 4);

    public override void ProcTalent()
    {
        base.ProcTalent();
        this.runManager.CharacterClass.AddRandomCommonTalents(4);
    }
}
