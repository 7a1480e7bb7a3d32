/// <summary>
/// Legendary level-up talent: each proc first runs the base proc handling, then grants one random
/// Common Talent through the character class.
/// </summary>
public class PowerSpikeTalent : OnLevelUpTalent
{
    public override string ReferenceName => "Power Spike";
    public override string Description => "Whenever you level up, gain a random Common Talent";
    public override TalentRarity Rarity => TalentRarity.Legendary;
    public override System.Type ChallengeCompleteUnlockRequirement => typeof(TheGauntletChallenge);
    /// <summary>
    /// The enhancement text reuses the full display description.
    /// </summary>
    public override string Enhancement => GetDisplayDescription();






    // Methods
    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.CharacterClass.AddRandomCommonTalents(1);
    }
}
