/// <summary>
/// Legendary talent that acts after each completed Night. It shortens the time between attacks by
/// 10% of its current value, adds 2 to both ability-helper damage and Attack Damage, then reports
/// the proc. These gains build up Night after Night.
/// </summary>
public class RegularTrainingTalent : Talent
{
    // Fields
    private const float SUMMON_SPEED_INCREASE = 0.1f;
    private const int HELPER_DAMAGE_INCREASE = 2;

    // Properties
    public override string ReferenceName => "Regular Training";
    public override string Description => "At the end of each Night you gain " + (SUMMON_SPEED_INCREASE * 100.0f).ToString() + "% Summon Speed and " + HELPER_DAMAGE_INCREASE.ToString() + " Helper Damage";
    public override TalentRarity Rarity => TalentRarity.Legendary;

    public override System.Type ChallengeCompleteUnlockRequirement => typeof(ThreatBusterChallenge);

    protected override string GetLocalizedDescription()
    {
		return string.Format(base.GetLocalizedDescription(), SUMMON_SPEED_INCREASE * 100.0f, HELPER_DAMAGE_INCREASE);
	}

    // Methods
    public override void Equip()
    {
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    private void OnNightComplete()
    {
        // The cut compounds: 1.0s becomes 0.9s after one Night and 0.81s after the next, because
        // each step takes 10% of the already reduced value.
        float summonSpeedIncrease = runManager.CharacterSheet.TimeBetweenAttacks * SUMMON_SPEED_INCREASE;

        runManager.CharacterSheet.TimeBetweenAttacks -= summonSpeedIncrease;
        runManager.CharacterSheet.BonusDamageOnAbilityHelpers += HELPER_DAMAGE_INCREASE;
        runManager.CharacterSheet.AttackDamage += HELPER_DAMAGE_INCREASE;
        ProcTalent();
    }
}
