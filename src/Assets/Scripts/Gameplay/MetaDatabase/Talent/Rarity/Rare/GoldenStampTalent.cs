/// <summary>
/// Adds four Peer Review level-ups until the next Peer Review talent is learnt. Equip raises
/// AdditionalPeerReviewLevelUps and subscribes to the learn event. The first PeerReviewTalent
/// learnt unsubscribes the handler and removes the bonus when a timed event ends.
/// </summary>
public class GoldenStampTalent : Talent
{
    private const int LEVEL_UPS_GIVEN = 4;

    public override string ReferenceName => "Golden Stamp";
    public override string Description => "Your next Peer Review Activation gives an additional " + LEVEL_UPS_GIVEN.ToString() + " Level Ups";
    public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), LEVEL_UPS_GIVEN);
    }

    public override void Equip()
    {
        runManager.CharacterSheet.AdditionalPeerReviewLevelUps += LEVEL_UPS_GIVEN;
        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // Parses as (talent is PeerReviewTalent) == false. The bonus is spent on the first Peer
        // Review learnt, even if its parity check fails and it never procs.
        if (talent is PeerReviewTalent == false)
        {
            return;
        }

        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);

        // 0.35 is larger than the 0.25 that Peer Review passes before its proc. So the raised
        // levelsToGive, e.g. 1 + 4 = 5, is still in place when that proc reads it.
        TimedEvent timed_event = qn.AddTimedEvent(0.35f);

        timed_event.OnTimedEventEnded.AddListener((TimedEvent timed_event) =>
        {
            runManager.CharacterSheet.AdditionalPeerReviewLevelUps -= LEVEL_UPS_GIVEN;
        });
    }
}
