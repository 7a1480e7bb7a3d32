/// <summary>
/// Grants one or more level-ups the first time a Rare talent is learnt after this one is equipped.
/// Equip subscribes to the talent manager's learn event, OnTalentLearnt filters for Rarity Rare and
/// a single use, and ProcTalent grants LevelsToGain full levels of experience.
/// </summary>
public class ResearchPaperTalent : Talent
{
    private bool procced = false;

    public override string ReferenceName => "Research Paper";
    public override string Description => "The next time you learn a Rare Talent you Level Up";
    public override TalentRarity Rarity => TalentRarity.Common;

    /// <summary>
    /// With one Citation bonus active this is 1 + 1 = 2.
    /// </summary>
    public int LevelsToGain => 1 + runManager.CharacterSheet.AdditionalResearchPaperLevelUps;

    public override void Equip()
    {
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        if (procced)
        {
            return;
        }

        if (talent.Rarity != TalentRarity.Rare)
        {
            return;
        }

        ProcTalent();
        // The listener stays subscribed after the proc, so this flag alone stops later Rare
        // talents from granting more levels.
        procced = true;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        for (int i = 0; i < LevelsToGain; i++)
        {
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
        }
    }
}
