/// <summary>
/// Equip adds 0.35 each to the rare, ability and epic talent probability modifiers on the character
/// sheet, and adds the separate legendary addition, also 0.35, to the legendary modifier. Both
/// additions are public fields, so each instance can change them. The description reports only the
/// rare-plus value. Each Equip call adds the values again.
/// </summary>
public class DeepLearningTalent : Talent
{
    public float RARE_PLUS_TALENT_PROBABILITY_ADDITION = 0.35f;
    public float LEGENDARY_TALENT_PROBABILITY_ADDITION = 0.35f;


    public override string ReferenceName => "Deep Learning";

    public override string Description => "Rare, Ability, Epic and Legendary talents appear on the tree " + (RARE_PLUS_TALENT_PROBABILITY_ADDITION * 100f).ToString() + "% more often";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), RARE_PLUS_TALENT_PROBABILITY_ADDITION * 100f);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.RareTalentProbabilityModifier += RARE_PLUS_TALENT_PROBABILITY_ADDITION;

        runManager.CharacterSheet.AbilityTalentProbabilityModifier += RARE_PLUS_TALENT_PROBABILITY_ADDITION;

        runManager.CharacterSheet.EpicTalentProbabilityModifier += RARE_PLUS_TALENT_PROBABILITY_ADDITION;

        runManager.CharacterSheet.LegendaryTalentProbabilityModifier += LEGENDARY_TALENT_PROBABILITY_ADDITION;
    }
}
