/// <summary>
/// Heals the player for 5 Health Points when the CriticalHitCountTalent base procs it, which
/// happens on every 20th critical hit under the base class's one-second internal cooldown. The
/// description text and its localized version both show BaseCriticalHitRequirement, the unreduced
/// count of 20.
/// </summary>
public class CriticalLeechTalent : CriticalHitCountTalent
{
    /// <summary>
    /// The number of Health Points to restore when this talent is procced (Prior to Soulmetal Leaf Reduction).
    /// </summary>
    private const int HEALTH_POINTS_TO_RESTORE = 5;

    public override string ReferenceName => "Critical Leech";
    public override string Description => "Critically Striking " + this.BaseCriticalHitRequirement.ToString() + " enemies restores " + CriticalLeechTalent.HEALTH_POINTS_TO_RESTORE.ToString() + " Health Points";
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override int BaseCriticalHitRequirement => 20;
    public override bool RequiresClassLevelUnlock => true;

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), this.BaseCriticalHitRequirement, CriticalLeechTalent.HEALTH_POINTS_TO_RESTORE);

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The heal is called with silently set to false, so it is the non-silent variant.
        this.playerUnit.Heal(CriticalLeechTalent.HEALTH_POINTS_TO_RESTORE, silently: false);
    }
}
