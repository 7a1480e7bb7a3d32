/// <summary>
/// Epic talent that only sets HasNuclearOption on the character sheet; OccultKnowledgeTalent's
/// Radius reads that flag and multiplies its radius by 1.2, matching the 20% shown.
/// </summary>
public class NuclearOptionTalent : Talent
{
    public const float NUCLEAR_OPTION_RADIUS_BONUS = 0.2f;

    public override string ReferenceName => "Nuclear Option";
    public override string Description => "The range of all Novas is increased by " + (NUCLEAR_OPTION_RADIUS_BONUS * 100f) + "%";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), NUCLEAR_OPTION_RADIUS_BONUS * 100f);

    public override void Equip()
    {
        runManager.CharacterSheet.HasNuclearOption = true;
    }
}
