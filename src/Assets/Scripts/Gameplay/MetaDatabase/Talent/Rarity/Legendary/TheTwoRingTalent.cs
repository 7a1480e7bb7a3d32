public class TheTwoRingTalent : OnTalentLearntTalent
{
    private const string TWO_RING_TAG = "TwoRing";

    public override string ReferenceName => "The 2 Ring";
    public override string Description => "Whenever you learn a Rare Talent, it duplicates" + StringUtility.FormatTextToReferenceStyle("Don't even get me started on The 3 Ring");
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(CurseOfLuckChallenge);

    /// <summary>
    /// With rarity Rare, a requirement of 1 and ProcOnlyOnce false, every Rare talent learnt
    /// triggers a copy.
    /// </summary>
    public override TalentRarity RequiredRarity => TalentRarity.Rare;
    public override int Requirement => 1;
    public override bool ProcOnlyOnce => false;

    public override void ProcTalent()
    {
        // Don't retrigger on these talents
        if (mostRecentPurchasedTalent.Tags.Contains(TWO_RING_TAG))
        {
            return;
        }

        base.ProcTalent();

        // Create a new instance of the same talent that was just purchased to avoid copying any unserializeable data
        Talent new_talent = (Talent)System.Activator.CreateInstance(mostRecentPurchasedTalent.GetType());
        new_talent.Initialise(-1);
        // The tag is added before AddTalentForFree. If the copy itself reaches ProcTalent, it is
        // already tagged and returns early, so copies never chain.
        new_talent.Tags.Add(TWO_RING_TAG);

        runManager.AddTalentForFree(new_talent);
    }
}
