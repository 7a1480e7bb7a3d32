/// <summary>
/// Adds one extra Research Paper level-up until the next Rare talent other than itself is learnt.
/// Equip raises AdditionalResearchPaperLevelUps and subscribes to the learn event. The first
/// qualifying Rare talent unsubscribes the handler and takes the bonus back when a timed event
/// ends.
/// </summary>
public class CitationTalent : Talent
{
    private const int LEVEL_UP_INCREASE = 1;

    public override string ReferenceName => "Citation";
    public override string Description => "The next time you learn a Rare Talent, any Research Papers Activate an additional time";
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override void Equip()
    {
        runManager.CharacterSheet.AdditionalResearchPaperLevelUps += 1;
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // This talent is itself Rare, so without this check its own learn event would spend the
        // bonus if it reached this handler.
        if (talent == this)
        {
            return;
        }

        if (talent.Rarity != TalentRarity.Rare)
        {
            return;
        }

        TimedEvent timed_event = qn.AddTimedEvent(0.1f);

        // The bonus is taken back inside the timed-event callback rather than at once. That keeps
        // the raised count in place while the same event's other handlers, such as Research
        // Paper's, run.
        timed_event.OnTimedEventEnded.AddListener((TimedEvent timed_event) =>
        {
            runManager.CharacterSheet.AdditionalResearchPaperLevelUps -= 1;
        });

        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
}
