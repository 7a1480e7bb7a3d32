/// <summary>
/// On level up, rolls a 10% chance, at most once per second, to schedule a grant of the experience
/// needed for the next level half a second later; base.ProcTalent runs only inside that delayed
/// callback.
/// </summary>
public class ExpertKnowledgeTalent : OnLevelUpTalent
{
    private const float PROC_PROBABILITY = 0.1f;

    private const float INTERNAL_COOLDOWN = 1f;

    private float lastProcTime;

    // Properties
    public override string ReferenceName => "Expert Knowledge";

    public override string Description => $"On Level Up you have a {10f}% chance to Level Up an additional time";

    public override TalentRarity Rarity => TalentRarity.Rare;

    // Methods
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), PROC_PROBABILITY * 100f);

    public override void ProcTalent()
    {
        // lastProcTime starts at 0, so nothing is rolled while Time.time is under 1. It is stamped
        // when the event is scheduled, so a level up 0.5 s later still falls inside the cooldown.
        if (UnityEngine.Time.time - this.lastProcTime < (INTERNAL_COOLDOWN))
        {
            return;
        }
        if (UnityEngine.Random.value > PROC_PROBABILITY)
        {
            return;
        }
        var timedEvent = qn.AddTimedEvent(0.5f);
        timedEvent.OnTimedEventEnded.AddListener(delegate (TimedEvent e)
        {
            this.runManager.GainExperience(this.runManager.ExperienceForNextLevelUp, true);
            base.ProcTalent();
        });
        this.lastProcTime = UnityEngine.Time.time;
    }
}
