/// <summary>
/// Legendary talent that, at the end of each Night, asks the character class for as many random
/// Common Talents as there are allowed Common Talents, then reports the proc.
/// </summary>
public class RegularWorkoutTalent : Talent
{
    // Properties
    public override string ReferenceName => "Regular Workout";
    public override string Description => "At the end of each Night you gain one of each Common Talent";
    public override TalentRarity Rarity => TalentRarity.Legendary;
	public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatMegaBlobChallenge);

	// Methods
	public override void Equip()
    {
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
		runManager.CharacterClass.AddRandomCommonTalents(runManager.CharacterClass.GetAllAllowedCommonTalents().Count);
		ProcTalent();
    }
}
